using System;
using System.IO;
using System.Windows.Forms;

namespace TELNEREX
{
public partial class TELNEREXForm : System.Windows.Forms.Form
{
    #region Configuration files

    /// <summary>
    /// Imports a configuration file (QSRRegistry's XML export of the options' registry branch)
    /// over that branch, reloads the options (only the outputs with abOutputOnly) and hands the
    /// inputs and outputs their configs as the profile handlers do. Returns the stream config
    /// of output outputNo (1 or 2), or current when the file is missing or can not be imported.
    /// </summary>
    public streamConfig loadOutputConfigFile(string file, int outputNo, bool abOutputOnly, streamConfig current)
    {
        if (!File.Exists(file))
        {
            Console.WriteLine("loadOutputConfigFile: no configuration file " + file);
            return current;
        }
        if (!QSRRegistry.loadRegFromXMLFile(file, QSRRegistry.QSR_REGKEY.HKCU, ix_options.REGISTRY_BASE, false))
        {
            MessageBox.Show("The configuration file " + file + " could not be loaded.", "LOAD CONFIGURATION", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return current;
        }
        ix_options.loadREG(abOutputOnly);

        if (!abOutputOnly)
        {
            ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
            sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

            ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
            sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

            ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
            sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();

            ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
            sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();
        }

        ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
        sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();

        ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
        sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();

        resetComsGui();

        if (outputNo == 1) return ix_options.gx_streamOut1.dataStreamConfig;
        if (outputNo == 2) return ix_options.gx_streamOut2.dataStreamConfig;
        return current;
    }

    /// <summary>
    /// Saves the options to the registry (only the outputs with abOutputOnly) and exports the
    /// options' registry branch to file. outputNo is the output the caller edits; the whole
    /// branch is written so either output can be restored from it.
    /// </summary>
    public bool saveOutputConfigFile(string file, int outputNo, bool abOutputOnly)
    {
        ix_options.saveREG(abOutputOnly);
        return QSRRegistry.saveRegToXMLfile(file, QSRRegistry.QSR_REGKEY.HKCU, ix_options.REGISTRY_BASE, true, true, false);
    }

    private void loadConfigFile_tsmi_Click(object sender, EventArgs e)
    {
        OpenFileDialog open_file_dialog = new OpenFileDialog();
        open_file_dialog.Title = "Load Configuration File";
        open_file_dialog.DefaultExt = "telnerex";
        open_file_dialog.Filter = "TELNEREX Configuration Files (*.telnerex)|*.telnerex|All Files|*.*";
        if (open_file_dialog.ShowDialog() == DialogResult.OK)
        {
            loadOutputConfigFile(open_file_dialog.FileName, 1, false, ix_options.gx_streamOut1.dataStreamConfig);
        }
    }

    private void saveConfigFile_tsmi_Click(object sender, EventArgs e)
    {
        SaveFileDialog save_file_dialog = new SaveFileDialog();
        save_file_dialog.Title = "Save Configuration File";
        save_file_dialog.AddExtension = true;
        save_file_dialog.DefaultExt = "telnerex";
        save_file_dialog.Filter = "TELNEREX Configuration Files (*.telnerex)|*.telnerex|All Files|*.*";
        if (save_file_dialog.ShowDialog() == DialogResult.OK)
        {
            if (!saveOutputConfigFile(save_file_dialog.FileName, 1, false))
                MessageBox.Show("The configuration file " + save_file_dialog.FileName + " could not be saved.", "SAVE CONFIGURATION", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    #endregion
}
}
