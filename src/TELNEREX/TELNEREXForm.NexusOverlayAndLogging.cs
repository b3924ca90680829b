/*
 * Handles Nexus overlay-layout and field-update requests that arrive through a listener, plus menu
 * and checkbox handlers for the Nexus panel, DVR connection, project path option and manual data
 * logging. Each request handler has a public entry point that moves the work onto the UI thread
 * before any form state or control is touched. The layout request creates ix_nexusOverlayLayout,
 * and each later field update reads it to refresh the live overlay; if fields arrive before any
 * layout, that overlay step is skipped. The logging handlers share ix_logger and the
 * C_LOGFILE_DEFAULT file, and keep the Start/Stop menu checks in step with whether that file is
 * open.
 */
using System;


using System.Windows.Forms;

using System.IO;
using System.Net.Sockets;

using PelnoVo;
using PelnoVo.NEXUS;

namespace TELNEREX
{
    public partial class TELNEREXForm : Form
    {
        /// <summary>
        /// When called off the UI thread, the call is run synchronously through Invoke and the
        /// handler's own result is discarded, so the caller always gets true on that path.
        /// </summary>
        public bool pcf_nexusRequestHandler_UpdateOverlayLayout(nexus_listener lx_listenerHandle,  nexusServerRequest lx_request, NetworkStream lx_stream) {
            if (InvokeRequired) {
                Invoke(new TELNEREX.TELNEREXForm.df_nexusRequestHandler_SetSurveyTime(this.nexusRequestHandler_UpdateOverlayLayout), new Object[] { lx_listenerHandle, lx_request, lx_stream }) ;
                return true;
            } else
                return this.nexusRequestHandler_UpdateOverlayLayout(lx_listenerHandle,lx_request,lx_stream);
        }


        /// <summary>
        /// The layout object is created lazily and kept across requests, so each call updates the
        /// same instance.
        /// </summary>
        private bool nexusRequestHandler_UpdateOverlayLayout(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream) {

            if (ix_nexusOverlayLayout == null) {
                ix_nexusOverlayLayout = new nexusOverlayLayout(); 
            }

            // Missing arguments default to "", so the header text boxes below show blank rather
            // than failing.
            String ls_name = lx_request.get("Name", "");
            String ls_height = lx_request.get("Height", "");
            String ls_width = lx_request.get("Width", "");
            String ls_source = lx_request.get("Source", "");
            String ls_overlayGUID = lx_request.get("GUID", "");

            // The header arguments, including DesignerColour, which is never read here, are
            // removed before the request is passed to UpdateOverlayLayout, so only the remaining
            // arguments are left in it.
            lx_request.removeArgument("Name");
            lx_request.removeArgument("Height");
            lx_request.removeArgument("Width");
            lx_request.removeArgument("GUID");
            lx_request.removeArgument("Source");
            lx_request.removeArgument("DesignerColour");

            // The header text boxes are filled in both branches; only the field list text and the
            // log message depend on whether the layout update succeeded.
            if (lx_request.UpdateOverlayLayout(ref ix_nexusOverlayLayout)) {

                mle_overlayLayout.Text = ix_nexusOverlayLayout.FieldList();

                sle_overlayGUID.Text =  ls_overlayGUID ;   // unique ID of the overlay - tie to incoming field values
                sle_overlayHeight.Text = ls_height;
                sle_overlayName.Text = ls_name;
                sle_overlaySource.Text = ls_source;
                sle_overlayWidth.Text = ls_width;

                addNexusMessage("Overlay: RX Layout [" + ls_name + "]");
            } else {

                sle_overlayGUID.Text = ls_overlayGUID;   // unique ID of the overlay - tie to incoming field values
                sle_overlayHeight.Text = ls_height;
                sle_overlayName.Text = ls_name;
                sle_overlaySource.Text = ls_source;
                sle_overlayWidth.Text = ls_width;

                addNexusMessage("Overlay: RX Layout [ERR]");
            }

            // Returns true even when the layout update failed; failure shows up only as the
            // "[ERR]" message.
            return true;
        }


        /// <summary>
        /// Same UI-thread hand-off as the layout entry point: on the Invoke path the result of the
        /// field update is dropped and true is returned.
        /// </summary>
        public bool pcf_nexusRequestHandler_UpdateFields(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream) {
            if (InvokeRequired) {
                Invoke(new TELNEREX.TELNEREXForm.df_nexusRequestHandler_UpdateFields(this.nexusRequestHandler_UpdateFields), new Object[] { lx_listenerHandle, lx_request, lx_stream });
                return true;
            } else
                return this.nexusRequestHandler_UpdateFields(lx_listenerHandle, lx_request, lx_stream);
        }


        private bool nexusRequestHandler_UpdateFields(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream) {
            bool bResult = false;
            bool vbResult = false;

            // The field set is built from the request's field definitions only on the first
            // update; later requests only change values in the existing set.
            if (ix_nexusFields == null) {
                ix_nexusFields = new nexusFields();
                if (lx_request.UpdateFieldsFromUpdate(ref ix_nexusFields)) {
                        bResult = true;// found a system to control
                }
            }

            // The survey time text and the current overlay layout, which may still be null, are
            // passed in with the field values.
            if (lx_request.UpdateFieldValues(ref ix_nexusFields, sle_surveyTime.Text, ix_nexusOverlayLayout)) {

                vbResult = true;

                // Every later step runs only when the value update succeeds, and that outcome is
                // the method's return value.
                mle_fieldValues.Text = ix_nexusFields.ToString();

                if (ix_nexusOverlayLayout != null) {
                    nexusUpdateLiveOverlay(ix_nexusOverlayLayout, ix_nexusFields);
                }

                // The property bag in slot 6 is passed by ref and the result is stored back in the
                // same slot, with field names prefixed "I7F-".
                ix_properties[6] = ix_nexusFields.ToPropertyBag(ref ix_properties[6], false, "I7F-");

                // The refreshed bag is then pushed to the first output with index 7.
                ix_outputs[0].dataUpdate(7, ref ix_properties[6],true);

            }

            return vbResult;
        }


        /// <summary>
        /// For each overlay field in order, the live value with the same fieldName is copied into
        /// it; null overlay entries and names with no matching field are skipped. Returns false
        /// only when either argument is null.
        /// </summary>
        private bool nexusUpdateLiveOverlay(nexusOverlayLayout ax_nexusOverlayLayout, nexusFields ax_nexusFields) {
            if ((ax_nexusOverlayLayout == null) || (ax_nexusFields == null))
                return false;

            int li_n;
            int li_count;
            nexusField lx_nexusField;
            nexusOverlayField lx_nexusOverlayField;
            int li_pxOffset;

            int li_pxHeight = 19 ;     // currently no def for overlay height

            li_count = ax_nexusOverlayLayout.Count;

            for (li_n = 0; li_n < li_count; li_n++) {
                lx_nexusOverlayField = ax_nexusOverlayLayout.get(li_n);
                if (lx_nexusOverlayField == null)
                    continue;
                lx_nexusField = ax_nexusFields.get(lx_nexusOverlayField.fieldName);
                if (lx_nexusField != null) {
                    String ls_value = lx_nexusField.fieldValue;
                    lx_nexusOverlayField.setValue( ls_value);

                    li_pxOffset = lx_nexusOverlayField.fieldYOffset;
                }
            }
            return true;
        }



        /// <summary>
        /// When bNEXUS_panel is set, the panel toggles and pb_remote is shown whenever the panel is
        /// hidden; otherwise the panel and this menu item are both hidden.
        /// </summary>
        private void NEXUSpanel_ToolStripMenuItem_Click(object sender, EventArgs e) {
            if (bNEXUS_panel) {
                panel_nexus.Visible = !panel_nexus.Visible ;
                pb_remote.Visible = !panel_nexus.Visible ;
                NEXUSpanel_ToolStripMenuItem.Checked = panel_nexus.Visible;
            } else {
                panel_nexus.Visible = false;
                NEXUSpanel_ToolStripMenuItem.Visible = false ;
            }            
        }


        /// <summary>
        /// Ignored while the form is loading. Checking opens a connection through the Open button
        /// handler only if none exists; unchecking shuts it down and clears the reference so the
        /// next check opens a new one.
        /// </summary>
        private void NEXUSDVR_ToolStripMenuItem_Click(object sender, EventArgs e) {
            if (!ib_formLoading) {
                if (NEXUSDVR_ToolStripMenuItem.Checked) {
                    if (ix_nexus == null) {
                        btn_nexusOpen_Click(null, null);
                    }
                } else {
                    if (ix_nexus != null) {
                        ix_nexus.shutdown();
                        ix_nexus = null;
                    }
                }
            }            
        }


        /// <summary>
        /// Keeps the fixed-path option and the path box's enabled state in step; skipped during
        /// form load so loading saved options doesn't write them back.
        /// </summary>
        private void cbx_nexus_fixedProjectPath_CheckedChanged(object sender, EventArgs e) {
            if (ib_formLoading)
                return;

            if (cbx_nexus_fixedProjectPath.Checked) {
                ix_options.nexus_fixProjectPath = true;
                sle_projectPath.Enabled = true;
            } else {
                ix_options.nexus_fixProjectPath = false;
                sle_projectPath.Enabled = false;
            }
        }


        /// <summary>
        /// Every edit is copied straight into the override option, except during form load.
        /// </summary>
        private void sle_projectPath_TextChanged(object sender, EventArgs e) {
            if (ib_formLoading)
                return;
            ix_options.nexus_projectPathOverride = sle_projectPath.Text;
        }


        private void tsmi_file_enableLogging_Click(object sender, EventArgs e) {

        }


        /// <summary>
        /// The enable and disable items work as a pair: each sets the option, saves the "log"
        /// option and sets the checks opposite to each other.
        /// </summary>
        private void tsmi_file_enableLog_Click(object sender, EventArgs e) {
            ix_options.log_enabled = true;
            ix_options.saveOption("log");
            tsmi_file_enableLog.Checked = true;
            tsmi_file_disableLog.Checked = false;
        }

        private void tsmi_file_disableLog_Click(object sender, EventArgs e) {
            ix_options.log_enabled = false;
            ix_options.saveOption("log");
            tsmi_file_enableLog.Checked = false;
            tsmi_file_disableLog.Checked = true;
        }

        /// <summary>
        /// Start goes ahead only if at least one of outputs 0–1 or inputs 0–3 exists and has
        /// isLogging set; null entries are passed over.
        /// </summary>
        private void tsmi_file_StartManualLogging_Click(object sender, EventArgs e) {
            bool lb_startLogging = false;

            if ((ix_outputs[0] != null) && (ix_outputs[0].isLogging))
                lb_startLogging = true;
            else if ((ix_outputs[1] != null) && (ix_outputs[1].isLogging))
                lb_startLogging = true;
            else if ((ix_inputs[0] != null) && (ix_inputs[0].isLogging))
                lb_startLogging = true;
            else if ((ix_inputs[1] != null) && (ix_inputs[1].isLogging))
                lb_startLogging = true;
            else if ((ix_inputs[2] != null) && (ix_inputs[2].isLogging))
                lb_startLogging = true;
            else if ((ix_inputs[3] != null) && (ix_inputs[3].isLogging))
                lb_startLogging = true;

            if (lb_startLogging) {
                // A prompt appears only when the logger is already open on the default file.
                // Cancel leaves it running; Yes closes it so it is reopened below; No closes it
                // and renames it to a local timestamp in yyyyMMddHHmmss form plus
                // "-TELNEREX-DataLog.log".
                if (ix_logger.isOpen) {
                    if (ix_logger.logfile == C_LOGFILE_DEFAULT) {
                        DialogResult ldlg = MessageBox.Show("Logging already active\nDo you wish to discard the current log file?\nYes = Discard and restart, No = Keep Old and restart, Cancel = Keep logging asa is", "LOG ALREADY RUNNING", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                        if (ldlg == DialogResult.Cancel)
                            return;
                        ix_logger.close();
                        tsmi_file_StartManualLogging.Checked = false;
                        tsmi_file_StopManualLogging.Checked = true;

                        if (ldlg == DialogResult.No) {
                            String ls_newLogFilename = DateTime.Now.ToString("yyyyMMddHHmmss") + "-TELNEREX-DataLog.log";
                            // Any failure to rename is swallowed, and logging restarts on the
                            // default file regardless.
                            try {
                                File.Move(C_LOGFILE_DEFAULT, ls_newLogFilename);
                            } catch {
                            }
                        }
                    }
                }

                // Also reached right after the prompt closed the logger; if the logger is open on
                // some other file, nothing is opened and the checks are left as they are.
                if (!ix_logger.isOpen) {
                    ix_logger.open(C_LOGFILE_DEFAULT);
                    tsmi_file_StartManualLogging.Checked = true;
                    tsmi_file_StopManualLogging.Checked = false;
                }
            } else {
                MessageBox.Show("No Input or Output has been selected for logging.\nCheck you have selected Log in Input/Output setup.\nStart has been ignored.");
            }
        }


        /// <summary>
        /// Only closes the logger when it is open on the default file, so a log opened under
        /// another name keeps running.
        /// </summary>
        private void tsmi_file_StopManualLogging_Click(object sender, EventArgs e) {
            if(ix_logger != null) {
                if(ix_logger.isOpen) {
                    if(ix_logger.logfile == C_LOGFILE_DEFAULT) {
                        ix_logger.close();
                        tsmi_file_StartManualLogging.Checked = false;
                        tsmi_file_StopManualLogging.Checked = true;
                    }
                }
            }
        }



        /// <summary>
        /// Disposes the designer's component container before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }


  }
