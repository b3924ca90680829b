/*
 * Covers two tools of the main program. One is the per-output configuration file: output 1's
 * settings are saved to a file, the stored settings are changed behind it, and loading the file
 * puts the saved values back into the form's own options object. The other is the Python tester
 * dialog, which must evaluate a field expression just as an input does, including an empty result
 * for an expression that fails.
 */
using System.IO;
using Xunit;

namespace TELNEREX.Tests
{
    public class ConfigTests
    {
        // A named instance keeps its settings in its own key: Software\PelnoVo\TELNEREX-CfgTest.
        private const string C_NAME = "CfgTest";

        [Fact]
        public void ConfigurationFileSavedAndLoadedBackRestoresTheSettings()
        {
            string ls_file = Path.Combine(Path.GetTempPath(), "cfgtest.telnerex");
            TELNEREXForm lx_form = null;
            try
            {
                lx_form = new TELNEREXForm(false, C_NAME);
                lx_form.Show();
                lx_form.ix_options.gx_serialOut1.serialConfig.serialPort = "COM5";
                lx_form.ix_options.gx_streamOut1.dataStreamConfig.StreamStartToken = "$SAVED";
                // The file captures output 1's settings as they are at this moment ("COM5",
                // "$SAVED"). The registry is then changed to "COM7" and "$CHANGED", so only the
                // file can bring the saved values back.
                Assert.True(lx_form.saveOutputConfigFile(ls_file, 1, false));

                // change the stored settings behind the file's back
                dvrOptions lx_other = new dvrOptions(C_NAME);
                lx_other.loadREG();
                lx_other.gx_serialOut1.serialConfig.serialPort = "COM7";
                lx_other.gx_streamOut1.dataStreamConfig.StreamStartToken = "$CHANGED";
                lx_other.saveREG();

                streamConfig lx_loaded = lx_form.loadOutputConfigFile(ls_file, 1, false, null);
                Assert.Equal("$SAVED", lx_loaded.StreamStartToken);
                // The file's values are loaded into the options' existing streamConfig object and
                // not into a new one, so the form and its output group caption (now showing COM5)
                // use them at once.
                Assert.Same(lx_form.ix_options.gx_streamOut1.dataStreamConfig, lx_loaded);
                Assert.StartsWith("Output 1 [COM5:", lx_form.gb_output1.Text);

                // an overlay saved without a companion .telnerex keeps the editor's config
                streamConfig lx_current = new streamConfig();
                // When the file is missing, the streamConfig passed as the last argument is
                // returned unchanged.
                Assert.Same(lx_current, lx_form.loadOutputConfigFile(ls_file + ".missing", 2, false, lx_current));
            }
            finally
            {
                // The form is disposed, the temp file deleted and the instance's keys removed even
                // after a failed assert.
                if (lx_form != null) lx_form.Dispose();
                File.Delete(ls_file);
                FormHost.removeKeys(C_NAME);
            }
        }

        [Fact]
        public void PythonTesterEvaluatesTheExpressionAsAnInputDoes()
        {
            using (PythonTester lx_tester = new PythonTester())
            {
                lx_tester.Show();
                // s3 is the third comma field, 4.25, so float(s3)*2 gives 8.5. The field list
                // names it I0F01 SPD2, channel 0, because no input owns it.
                lx_tester.sle_sample.Text = "12.5,3.1,4.25";
                lx_tester.sle_expression.Text = "float(s3)*2#SPD2";
                lx_tester.btn_evaluate.PerformClick();
                Assert.Equal("8.5", lx_tester.sle_result.Text);
                Assert.Contains("I0F01 SPD2=8.5", lx_tester.mle_fields.Text);

                // a failing expression gives an empty field, as serialInput does
                lx_tester.sle_expression.Text = "float(s9)#BAD";
                lx_tester.btn_evaluate.PerformClick();
                Assert.Equal("", lx_tester.sle_result.Text);
            }
        }
    }
}
