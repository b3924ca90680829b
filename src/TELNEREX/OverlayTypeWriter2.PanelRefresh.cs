/*
 * Builds and refreshes the preview controls on panel_overlay: numbered field labels, static text
 * labels, two picture-box logos and one outlined highlight rectangle. Each item's stored
 * coordinate from m_overlay is mapped to panel pixels as the ix_offset value plus the coordinate
 * times the ix_Scale value. Its layer bits are ANDed with getLayerFromPage to decide whether it
 * shows on the current page. Labels and logos are created on first need, kept in ix_fields,
 * ix_staticLabels, ix_staticLogo10 and ix_staticLogo11, and reused later, with their mouse
 * handlers attached only at creation; the highlight panel is disposed whenever it is hidden. Logo
 * images can be rewritten to disk as BMP files whose sides are multiples of four once the user
 * agrees, and the stored label text is updated to match. formReset copies m_overlay settings into
 * the form and re-runs the change handlers, and btn_close_Click notifies the owner before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TELNEREX {
    public partial class OverlayTypeWriter2 : Form {

        /// <summary>
        /// Shows one label per serial field index from 0 up to but not including C_OP_TEXT_UNDO,
        /// and skips indices whose configured source is "None" or empty. A field label is visible
        /// only when its layer bits share at least one bit with the current page mask. For example,
        /// layer 0b0110 shows on page mask 0b0010 but hides on 0b1000. cf_refreshFieldData is
        /// called last, after the panel and form layout have resumed.
        /// </summary>
        private void OverlayRefreshFields() {
            // The page bit mask is read once, so every field in this pass is tested against the
            // same value.
            int iCh = getLayerFromPage;
            string fieldText;
            bool bNew = false;

            // Layout is suspended on both the panel and the form, so the many Location, Size and
            // Add changes below lead to one layout pass at the end rather than one per change.
            panel_overlay.SuspendLayout();
            this.SuspendLayout();

            for(int i = 0; i < C_OP_TEXT_UNDO; ++i) {
                // getSrcField decides whether index i has a field at all; position, layer and text
                // are read from m_overlay only for indices that do.
                fieldText = m_outputConfig.getSrcField(i);
                // A field with no source is only hidden, not removed, so its label and handlers
                // stay in ix_fields for reuse if a source is set later.
                if(fieldText == "None" || fieldText == "") {
                    if(ix_fields[i] != null)
                        ix_fields[i].Visible = false;
                } else {
                    int iX = m_overlay.serialField_GetX(i);
                    int iY = m_overlay.serialField_GetY(i);
                    int iLayer = m_overlay.serialField_GetLayer(i);
                    string iText = m_overlay.serialField_GetText(i);

                    // Labels are created lazily; bNew marks a fresh one so the one-time setup
                    // below runs once per index.
                    if(ix_fields[i] == null) {
                        ix_fields[i] = new Label();
                        bNew = true;
                    } else
                        bNew = false;
                    if(bNew) {
                        ix_fields[i].AutoSize = true;
                        // The font size is taken from m_fontSize only at creation; later refreshes
                        // keep whatever font a label already has.
                        ix_fields[i].Font = new Font("Lucida Sans Typewriter", m_fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        ix_fields[i].Name = "FIELD-" + i.ToString();
                        ix_fields[i].TabIndex = 0;
                        // Handlers are attached only to a new label; attaching them on every
                        // refresh would run each handler several times per mouse event.
                        ix_fields[i].MouseMove += item_MouseMove;
                        ix_fields[i].MouseDown += item_MouseDown;
                        ix_fields[i].MouseUp += item_MouseUp;
                        // Tag holds the zero-based index, while the displayed text uses i + 1, so
                        // index 0 is named FIELD-0 but reads FIELD-1.
                        ix_fields[i].Tag = i;
                    }
                    // Maps the stored position to panel pixels, with each term truncated to int
                    // before adding. With ix_offsetX 10, iX 30 and ix_ScaleX 2.5, the left edge is
                    // 10 + 75 = 85.
                    ix_fields[i].Location = new Point((int)ix_offsetX + (int)(iX * ix_ScaleX), (int)ix_offsetY + (int)(iY * ix_ScaleY));
                    ix_fields[i].Size = new Size(100, 17);
                    ix_fields[i].Text = "FIELD-" + (i + 1).ToString();
                    // The label is added on every refresh, including when reused, and then brought
                    // to the front so it sits above the other panel children.
                    panel_overlay.Controls.Add(ix_fields[i]);
                    ix_fields[i].BringToFront();
                    if((iLayer & iCh) != 0)
                        ix_fields[i].Visible = true;
                    else
                        ix_fields[i].Visible = false;
                }
            }
            // ResumeLayout(false) ends the suspension without laying out, and PerformLayout then
            // runs the single deferred pass, first for the panel and then for the form.
            panel_overlay.ResumeLayout(false);
            panel_overlay.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            // Runs on every refresh, whether or not any field label ended up visible.
            cf_refreshFieldData();
        }

        private void x_OverlayRefreshStaticLabels_add(int x, int y, string labelText, Point aPoint) {
            if(labelText.StartsWith("rgn://")) {
                string txt1 = labelText.Substring(6);
                string[] parts1 = txt1.Split(',');
                int width = 8;
                int height = 2;
                int thick = 2;
                if(parts1.Length > 0) {
                    try {
                        width = Convert.ToInt32(parts1[0]);
                        if(width < 4)
                            width = 4;
                        else if(width > 32)
                            width = 32;
                    } catch {
                        width = 8;
                    }
                }
                if(parts1.Length > 1) {
                    try {
                        height = Convert.ToInt32(parts1[1]);
                        if(height < 2)
                            height = 2;
                        else if(height > 32)
                            height = 32;
                    } catch {
                        height = 2;
                    }
                }
                if(parts1.Length > 2) {
                    try {
                        thick = Convert.ToInt32(parts1[2]);
                        // Thickness is not clamped like width and height: any value outside 1..32,
                        // or an unparsable one, becomes 8, while a missing third part keeps 2.
                        if(thick < 1 || thick > 32)
                            thick = 8;
                    } catch {
                        thick = 8;
                    }

                }
                int myWidth, myHeight;
                // The rectangle starts one scaled row below aPoint and covers height - 1 rows.
                // With ix_ScaleX 8, ix_ScaleY 18, width 10 and height 3, the panel is 80 by 36
                // pixels and sits 18 pixels lower than aPoint.
                Point pnt234 = new Point(aPoint.X, (int)(aPoint.Y + ix_ScaleY));
                myWidth = (int)(width * ix_ScaleX);
                myHeight = (int)((height - 1) * ix_ScaleY);
                // Created once and then reused; only x_OverlayRefreshStaticLabels_remove disposes
                // it and resets the field to null, and that makes the next call build a new one.
                if(ix_highlight == null) {
                    ix_highlight = new TransparentPanel();
                    ix_highlight.Location = pnt234;
                    ix_highlight.Name = "panel_highlight";
                    ix_highlight.Size = new Size(myWidth, myHeight);
                    ix_highlight.TabIndex = 0;
                    ix_highlight.TabStop = false;
                    ix_highlight.DrawRect(thick, false);
                    panel_overlay.Controls.Add(ix_highlight);
                    ix_highlight.BringToFront();
                } else {
                    ix_highlight.Location = pnt234;
                    ix_highlight.Size = new Size(myWidth, myHeight);
                    ix_highlight.DrawRect(thick, false);
                    ix_highlight.BringToFront();
                }

            }
        }

        /// <summary>
        /// The panel is removed from panel_overlay before it is disposed, and the field is cleared
        /// so later calls treat the highlight as absent. Calling this when no highlight exists does
        /// nothing.
        /// </summary>
        private void x_OverlayRefreshStaticLabels_remove() {
            if(ix_highlight != null) {
                panel_overlay.Controls.Remove(ix_highlight);
                ix_highlight.Dispose();
                ix_highlight = null;

            }
        }

        /// <summary>
        /// With bRefreshSingle set, only the 1-based item iFieldNumber is refreshed. For example, 3
        /// refreshes index 2 only. Otherwise every index up to and including C_OP_TEXT_UNDO is refreshed. A
        /// number out of range falls back to the full refresh.
        /// </summary>
        private void OverlayRefreshStaticLabels(bool bRefreshSingle = false, int iFieldNumber = 0) {
            // x, y and labelText are declared outside the loop and refilled through ref by
            // getStaticLabelInfo for each index. The branches that read them run only after that
            // call has returned true.
            int iStart, iStop;
            int x = 0;
            int y = 0;
            string labelText = "";
            int currCh = getLayerFromPage;
            if(bRefreshSingle && (iFieldNumber >= 1) && (iFieldNumber <= C_OP_TEXT_REDO)) {
                iStart = iFieldNumber - 1;
                iStop = iFieldNumber;
            } else {
                iStart = 0;
                iStop = C_OP_TEXT_UNDO + 1;
            }
            panel_overlay.SuspendLayout();
            this.SuspendLayout();
            for(int i = iStart; i < iStop; ++i) {
                // Three conditions hide an index: its layer bits miss the current page,
                // getStaticLabelInfo finds no entry, or the entry's text is empty. Each of them
                // hides the label; a logo index also hides its PictureBox, and C_OP_TEXT_UNDO also
                // removes the highlight. Nothing is done when the label was never created.
                if((m_overlay.staticField_GetLayer(i) & currCh) == 0) {
                    // it should not be visible in current channel
                    if(ix_staticLabels[i] != null) {
                        ix_staticLabels[i].Visible = false;
                        // Only the two logo indices and C_OP_TEXT_UNDO have companion controls;
                        // every other index just hides its label.
                        if(i == C_OP_STATIC_MOVE) {
                            if(ix_staticLogo10 != null)
                                ix_staticLogo10.Visible = false;
                        } else if(i == C_OP_FIELD_MOVE) {
                            if(ix_staticLogo11 != null)
                                ix_staticLogo11.Visible = false;
                        } else if(i == C_OP_TEXT_UNDO) {
                            x_OverlayRefreshStaticLabels_remove();
                        }
                    }
                } else if(!m_overlay.getStaticLabelInfo(i + 1, ref x, ref y, ref labelText)) {
                    if(ix_staticLabels[i] != null) {
                        ix_staticLabels[i].Visible = false;
                        if(i == C_OP_STATIC_MOVE) {
                            if(ix_staticLogo10 != null)
                                ix_staticLogo10.Visible = false;
                        } else if(i == C_OP_FIELD_MOVE) {
                            if(ix_staticLogo11 != null)
                                ix_staticLogo11.Visible = false;
                        } else if(i == C_OP_TEXT_UNDO) {
                            x_OverlayRefreshStaticLabels_remove();
                        }
                    }
                } else if(labelText == "") {
                    // An entry that exists but has empty text is treated the same as a missing
                    // one.
                    if(ix_staticLabels[i] != null) {
                        ix_staticLabels[i].Visible = false;
                        if(i == C_OP_STATIC_MOVE) {
                            if(ix_staticLogo10 != null)
                                ix_staticLogo10.Visible = false;
                        } else if(i == C_OP_FIELD_MOVE) {
                            if(ix_staticLogo11 != null)
                                ix_staticLogo11.Visible = false;
                        } else if(i == C_OP_TEXT_UNDO) {
                            x_OverlayRefreshStaticLabels_remove();
                        }
                    }
                } else if(labelText.ToLower().StartsWith("img://") || labelText.ToLower().StartsWith("rgn://")) {
                    // if we have image file, add image (if needed)
                    if(ix_staticLabels[i] == null) {
                        if(i == C_OP_STATIC_MOVE || i == C_OP_FIELD_MOVE) {
                            string fileName = labelText.Substring(6);
                            Image pic = null;
                            try {
                                pic = Image.FromFile(fileName);
                                // A logo must be a .bmp file whose width and height are multiples
                                // of four. Each failed test adds its own reason to the text shown
                                // in the dialog.
                                if(!fileName.ToLower().EndsWith(".bmp") || (pic.Width % 4 != 0) || (pic.Height % 4 != 0)) {
                                    var fileFix = "";
                                    if(!fileName.ToLower().EndsWith(".bmp"))
                                        fileFix = "Format(Not BMP) ";
                                    if(pic.Width % 4 != 0)
                                        fileFix += "Width(%4) ";
                                    if(pic.Height % 4 != 0)
                                        fileFix += "Height(%4) ";
                                    // Yes writes a converted file and points the entry at it; No
                                    // keeps the image as loaded and only changes the stored text.
                                    if(MessageBox.Show($"Your image file is not in the correct format.\n\nREASON: {fileFix}\n\nI can fix this and save the correct format file for you if you wish ?\n\nDo you want me to do that ?", "NOT SUPPORTED LOGO FORMAT", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
                                        // The path changes only when a dot is found after the
                                        // first character. logo.png becomes logo.bmp, and logo.bmp
                                        // becomes logo.U.bmp so the source .bmp is left in place.
                                        // Without such a dot, fileName and labelText stay
                                        // unchanged and the save goes to the loaded path.
                                        var idx = fileName.LastIndexOf('.');
                                        if(idx > 0) {
                                            if(!fileName.ToLower().EndsWith(".bmp")) {
                                                fileName = fileName.Substring(0, idx) + ".bmp";
                                                labelText = "img://" + fileName;
                                            } else {
                                                fileName = fileName.Substring(0, idx) + ".U.bmp";
                                                labelText = "img://" + fileName;
                                            }
                                        }
                                        // Integer division rounds each side down to a multiple of
                                        // four. A 101 by 50 image is redrawn into 100 by 48 with
                                        // bilinear filtering, while a 100 by 48 image skips the
                                        // redraw and is only saved as BMP.
                                        int newWidth = (pic.Width / 4) * 4;
                                        int newHeight = (pic.Height / 4) * 4;
                                        if(newWidth != pic.Width || newHeight != pic.Height) {
                                            Bitmap bitmap1 = new Bitmap(newWidth, newHeight);
                                            using(Graphics g = Graphics.FromImage(bitmap1)) {
                                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                                g.DrawImage(pic, 0, 0, bitmap1.Width, bitmap1.Height);
                                            }
                                            pic = bitmap1;
                                        }
                                        // After saving, pic is reloaded from the written file. The
                                        // new text is stored in m_overlay at the 1-based position,
                                        // with -1 and -1 as the last two arguments.
                                        pic.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
                                        pic = null;
                                        pic = Image.FromFile(fileName);
                                        m_overlay.setStaticLabelInfo(i + 1, labelText, -1, -1);
                                        // ix_staticLabels[i] is still null in this block, so this
                                        // test fails here; the label created further down takes
                                        // the updated labelText instead.
                                        if(ix_staticLabels[i] != null)
                                            ix_staticLabels[i].Text = labelText;
                                        updateStaticMenu();
                                    } else {
                                        labelText += ".bmp";    // accept at least a bmp format
                                        m_overlay.setStaticLabelInfo(i + 1, labelText, -1, -1);
                                        if(ix_staticLabels[i] != null)
                                            ix_staticLabels[i].Text = labelText;
                                        updateStaticMenu();
                                    }
                                }
                            } catch { }
                            // Scales the logo for the preview in two steps. drawScale first
                            // shrinks an image wider than 352 or taller than 200 to fit 352 by 200
                            // with its aspect kept. rateX and rateY then map 1280 by 720 onto a
                            // host area that is label0's width wide and ix_overlayHeight times the
                            // label0-to-label1 gap high.
                            if(pic != null) {
                                var width = pic.Width;
                                var height = pic.Height;

                                int hostScreenW = label0.Width;
                                int hostScreenH = (label1.Location.Y - label0.Location.Y) * ix_overlayHeight;
                                int osdScreenW = 1280;
                                int osdScreenH = 720;

                                var rateX = (double)hostScreenW / (double)osdScreenW;
                                var rateY = (double)hostScreenH / (double)osdScreenH;

                                var drawScale = 1.0;
                                // Example: a 704 by 300 image has px 2.0 and py 1.5, so drawScale
                                // is 0.5. With label0 640 wide and a host height of 360, both
                                // rates are 0.5, which gives a 176 by 75 bitmap.
                                if(width > 352 || height > 200) {
                                    var px = width / 352.0;
                                    var py = height / 200.0;
                                    if((px > 1.0) && (px >= py)) {
                                        drawScale = 1 / px;
                                    } else if((py > 1.0) && (py > px)) {
                                        drawScale = 1 / py;
                                    }
                                }

                                var hostDrawX = (int)(width * drawScale * rateX);
                                var hostDrawY = (int)(height * drawScale * rateY);

                                Bitmap bitmap1 = new Bitmap(hostDrawX, hostDrawY);
                                using(Graphics g = Graphics.FromImage(bitmap1)) {
                                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                    g.DrawImage(pic, 0, 0, bitmap1.Width, bitmap1.Height);
                                }
                                pic = bitmap1;
                            }
                            // C_OP_STATIC_MOVE uses ix_staticLogo10, and the other logo index uses
                            // ix_staticLogo11. Each box is created once with AutoSize mode, so it
                            // takes the size of its image rather than the initial 71 by 52.
                            if(i == C_OP_STATIC_MOVE) {
                                if(ix_staticLogo10 == null) {
                                    ix_staticLogo10 = new PictureBox();
                                    ix_staticLogo10.BorderStyle = BorderStyle.FixedSingle;
                                    ix_staticLogo10.Name = "STATICLOGO-" + (i + 1).ToString();
                                    ix_staticLogo10.Size = new Size(71, 52);
                                    ix_staticLogo10.TabIndex = 0;
                                    ix_staticLogo10.TabStop = false;
                                    ix_staticLogo10.Visible = true;
                                    ix_staticLogo10.MouseMove += itemStaticLogo_MouseMove;
                                    ix_staticLogo10.MouseDown += itemStaticLogo_MouseDown;
                                    ix_staticLogo10.MouseUp += itemStaticLogo_MouseUp;
                                    ix_staticLogo10.SizeMode = PictureBoxSizeMode.AutoSize;
                                }
                                ix_staticLogo10.Tag = i;
                                if(pic != null) {
                                    // A clone of the scaled bitmap is assigned and the local
                                    // reference is dropped; without an image, the picture of
                                    // pb_noImage is shown instead.
                                    ix_staticLogo10.Image = (Image)pic.Clone();
                                    pic = null;
                                } else
                                    ix_staticLogo10.Image = pb_noImage.Image;
                                ix_staticLogo10.Location = new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY));
                                // Visible is forced on, including for a reused box that one of the
                                // hide branches switched off earlier.
                                ix_staticLogo10.Visible = true;
                                panel_overlay.Controls.Add(ix_staticLogo10);
                                ix_staticLogo10.BringToFront();
                            } else {
                                if(ix_staticLogo11 == null) {
                                    ix_staticLogo11 = new PictureBox();
                                    ix_staticLogo11.BorderStyle = BorderStyle.FixedSingle;
                                    ix_staticLogo11.Name = "STATICLOGO-" + (i + 1).ToString();
                                    ix_staticLogo11.Size = new Size(71, 52);
                                    ix_staticLogo11.TabIndex = 0;
                                    ix_staticLogo11.TabStop = false;
                                    ix_staticLogo11.Visible = true;
                                    ix_staticLogo11.MouseMove += itemStaticLogo_MouseMove;
                                    ix_staticLogo11.MouseDown += itemStaticLogo_MouseDown;
                                    ix_staticLogo11.MouseUp += itemStaticLogo_MouseUp;
                                    ix_staticLogo11.SizeMode = PictureBoxSizeMode.AutoSize;
                                }
                                ix_staticLogo11.Tag = i;
                                if(pic != null) {
                                    ix_staticLogo11.Image = (Image)pic.Clone();
                                    pic = null;
                                } else
                                    ix_staticLogo11.Image = pb_noImage.Image;
                                ix_staticLogo11.Location = new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY));
                                ix_staticLogo11.Visible = true;
                                panel_overlay.Controls.Add(ix_staticLogo11);
                                ix_staticLogo11.BringToFront();
                            }
                        } else if(i == C_OP_TEXT_UNDO) {
                            x_OverlayRefreshStaticLabels_add(x, y, labelText, new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY)));
                        }
                        // A label is made for every prefix entry, the logo indices included, at
                        // the same point as its logo or rectangle. Logo labels use m_fontSizeLogo
                        // and the others use m_fontSize. DeepSkyBlue marks prefix entries, while
                        // labels made in the plain-text branch are DarkGray.
                        ix_staticLabels[i] = new Label();
                        ix_staticLabels[i].AutoSize = true;
                        if(i == C_OP_STATIC_MOVE || i == C_OP_FIELD_MOVE)
                            ix_staticLabels[i].Font = new Font("Lucida Sans Typewriter", m_fontSizeLogo, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));     // CRAP LOGO SIZE
                        else
                            ix_staticLabels[i].Font = new Font("Lucida Sans Typewriter", m_fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        ix_staticLabels[i].BackColor = Color.DeepSkyBlue;
                        ix_staticLabels[i].Name = "STATIC-" + i.ToString();
                        ix_staticLabels[i].TabIndex = 0;
                        ix_staticLabels[i].MouseMove += itemStatic_MouseMove;
                        ix_staticLabels[i].MouseDown += itemStatic_MouseDown;
                        ix_staticLabels[i].MouseUp += itemStatic_MouseUp;
                        ix_staticLabels[i].Tag = i;
                        ix_staticLabels[i].Location = new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY));
                        ix_staticLabels[i].Size = new Size(100, 17);
                        ix_staticLabels[i].Text = labelText;
                        ix_staticLabels[i].Visible = true;
                        // The label is brought to the front after its logo was, so it draws above
                        // the PictureBox at the same point.
                        panel_overlay.Controls.Add(ix_staticLabels[i]);
                        ix_staticLabels[i].BringToFront();
                    } else {
                        // Logo handling for an index whose label already exists; because the label
                        // is not null here, its Text is set directly whenever the stored text
                        // changes.
                        if(i == C_OP_STATIC_MOVE || i == C_OP_FIELD_MOVE) {
                            string fileName = labelText.Substring(6);
                            Image pic = null;
                            try {
                                pic = Image.FromFile(fileName);
                                if(!fileName.ToLower().EndsWith(".bmp") || (pic.Width % 4 != 0) || (pic.Height % 4 != 0)) {
                                    var fileFix = "";
                                    if(!fileName.ToLower().EndsWith(".bmp"))
                                        fileFix = "Format(Not BMP) ";
                                    if(pic.Width % 4 != 0)
                                        fileFix += "Width(%4) ";
                                    if(pic.Height % 4 != 0)
                                        fileFix += "Height(%4) ";
                                    if(MessageBox.Show($"Your image file is not in the correct format.\n\nREASON: {fileFix}\n\nI can fix this and save the correct format file for you if you wish ?\n\nDo you want me to do that ?", "NOT SUPPORTED LOGO FORMAT", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
                                        var idx = fileName.LastIndexOf('.');
                                        if(idx > 0) {
                                            if(!fileName.ToLower().EndsWith(".bmp")) {
                                                fileName = fileName.Substring(0, idx) + ".bmp";
                                                labelText = "img://" + fileName;
                                            } else {
                                                fileName = fileName.Substring(0, idx) + ".U.bmp";
                                                labelText = "img://" + fileName;
                                            }
                                        }
                                        int newWidth = (pic.Width / 4) * 4;
                                        int newHeight = (pic.Height / 4) * 4;
                                        if(newWidth != pic.Width || newHeight != pic.Height) {
                                            Bitmap bitmap1 = new Bitmap(newWidth, newHeight);
                                            using(Graphics g = Graphics.FromImage(bitmap1)) {
                                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                                g.DrawImage(pic, 0, 0, bitmap1.Width, bitmap1.Height);
                                            }
                                            pic = bitmap1;
                                        }
                                        pic.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
                                        pic = null;
                                        pic = Image.FromFile(fileName);
                                        m_overlay.setStaticLabelInfo(i + 1, labelText, -1, -1);
                                        ix_staticLabels[i].Text = labelText;
                                        updateStaticMenu();
                                    } else {
                                        labelText += ".bmp";    // accept at least a bmp format
                                        m_overlay.setStaticLabelInfo(i + 1, labelText, -1, -1);
                                        ix_staticLabels[i].Text = labelText;
                                        updateStaticMenu();
                                    }
                                }
                            } catch { }
                            if(pic != null) {
                                var width = pic.Width;
                                var height = pic.Height;

                                int hostScreenW = label0.Width;
                                int hostScreenH = (label1.Location.Y - label0.Location.Y) * ix_overlayHeight;
                                int osdScreenW = 1280;
                                int osdScreenH = 720;

                                var rateX = (double)hostScreenW / (double)osdScreenW;
                                var rateY = (double)hostScreenH / (double)osdScreenH;

                                var drawScale = 1.0;
                                // In this branch shrinking starts when width exceeds 352 or height
                                // exceeds 198, and height is divided by 190. A 300 by 209 image
                                // has px near 0.85 and py 1.1, so drawScale is 1 / 1.1 and the
                                // image counts as about 273 by 190 before the host rates apply.
                                if(width > 352 || height > 198) {
                                    var px = width / 352.0;
                                    var py = height / 190.0;
                                    if((px > 1.0) && (px >= py)) {
                                        drawScale = 1 / px;
                                    } else if((py > 1.0) && (py > px)) {
                                        drawScale = 1 / py;
                                    }
                                }

                                var hostDrawX = (int)(width * drawScale * rateX);
                                var hostDrawY = (int)(height * drawScale * rateY);

                                Bitmap bitmap1 = new Bitmap(hostDrawX, hostDrawY);
                                using(Graphics g = Graphics.FromImage(bitmap1)) {
                                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                    g.DrawImage(pic, 0, 0, bitmap1.Width, bitmap1.Height);
                                }
                                pic = bitmap1;
                            }
                            // ix_staticLogo11b is only an alias pointed at whichever PictureBox
                            // matches i, so the tag, image, position and visibility below are set
                            // once for either logo.
                            var ix_staticLogo11b = ix_staticLogo11;
                            if(i == C_OP_STATIC_MOVE) {
                                if(ix_staticLogo10 == null) {
                                    ix_staticLogo10 = new PictureBox();
                                    ix_staticLogo10.BorderStyle = BorderStyle.FixedSingle;
                                    ix_staticLogo10.Name = "STATICLOGO-" + (i + 1).ToString();
                                    ix_staticLogo10.Size = new Size(71, 52);
                                    ix_staticLogo10.TabIndex = 0;
                                    ix_staticLogo10.TabStop = false;
                                    ix_staticLogo10.Visible = true;
                                    ix_staticLogo10.MouseMove += itemStaticLogo_MouseMove;
                                    ix_staticLogo10.MouseDown += itemStaticLogo_MouseDown;
                                    ix_staticLogo10.MouseUp += itemStaticLogo_MouseUp;
                                    ix_staticLogo10.SizeMode = PictureBoxSizeMode.AutoSize;
                                }
                                ix_staticLogo11b = ix_staticLogo10;
                            } else {
                                if(ix_staticLogo11 == null) {
                                    ix_staticLogo11 = new PictureBox();
                                    ix_staticLogo11.BorderStyle = BorderStyle.FixedSingle;
                                    ix_staticLogo11.Name = "STATICLOGO-" + (i + 1).ToString();
                                    ix_staticLogo11.Size = new Size(71, 52);
                                    ix_staticLogo11.TabIndex = 0;
                                    ix_staticLogo11.TabStop = false;
                                    ix_staticLogo11.Visible = true;
                                    ix_staticLogo11.MouseMove += itemStaticLogo_MouseMove;
                                    ix_staticLogo11.MouseDown += itemStaticLogo_MouseDown;
                                    ix_staticLogo11.MouseUp += itemStaticLogo_MouseUp;
                                    ix_staticLogo11.SizeMode = PictureBoxSizeMode.AutoSize;
                                }
                                ix_staticLogo11b = ix_staticLogo11;
                            }
                            // Both boxes share the itemStaticLogo handlers, and Tag is what gives
                            // each box its own index.
                            ix_staticLogo11b.Tag = i;
                            if(pic != null) {
                                ix_staticLogo11b.Image = (Image)pic.Clone();
                                pic = null;
                            } else
                                ix_staticLogo11b.Image = pb_noImage.Image;
                            ix_staticLogo11b.Location = new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY));
                            ix_staticLogo11b.Visible = true;
                            panel_overlay.Controls.Add(ix_staticLogo11b);
                            ix_staticLogo11b.BringToFront();
                        } else if(i == C_OP_TEXT_UNDO) {
                            x_OverlayRefreshStaticLabels_add(x, y, labelText, new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY)));
                        }
                        // For an existing label only position, size, text and visibility are
                        // refreshed. Its BackColor stays as set at creation, and the logo font is
                        // applied again at the two logo indices.
                        ix_staticLabels[i].Location = new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY));
                        ix_staticLabels[i].Size = new Size(100, 17);
                        ix_staticLabels[i].Text = labelText;
                        ix_staticLabels[i].Visible = true;
                        if(i == C_OP_STATIC_MOVE || i == C_OP_FIELD_MOVE)
                            ix_staticLabels[i].Font = new Font("Lucida Sans Typewriter", m_fontSizeLogo, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        panel_overlay.Controls.Add(ix_staticLabels[i]);
                        ix_staticLabels[i].BringToFront();
                    }
                } else {
                    // A plain-text entry hides the PictureBox of a logo index and removes the
                    // highlight of C_OP_TEXT_UNDO, since those controls are shown only for prefix
                    // entries; other indices pass through the switch unchanged.
                    switch(i) {
                        case C_OP_STATIC_MOVE:
                        case C_OP_FIELD_MOVE:
                        case C_OP_TEXT_UNDO:
                            if(i == C_OP_STATIC_MOVE) {
                                if(ix_staticLogo10 != null)
                                    ix_staticLogo10.Visible = false;
                            }
                            else if(i == C_OP_FIELD_MOVE) {
                                if(ix_staticLogo11 != null)
                                    ix_staticLogo11.Visible = false;
                            } else {
                                x_OverlayRefreshStaticLabels_remove();
                            }
                            break;
                    }

                    // A label first created here is DarkGray; one created earlier on the prefix
                    // path keeps its DeepSkyBlue.
                    if(ix_staticLabels[i] == null) {
                        ix_staticLabels[i] = new Label();
                        ix_staticLabels[i].AutoSize = true;
                        ix_staticLabels[i].Font = new Font("Lucida Sans Typewriter", m_fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        ix_staticLabels[i].BackColor = Color.DarkGray;
                        ix_staticLabels[i].Name = "STATIC-" + i.ToString();
                        ix_staticLabels[i].TabIndex = 0;
                        ix_staticLabels[i].MouseMove += itemStatic_MouseMove;
                        ix_staticLabels[i].MouseDown += itemStatic_MouseDown;
                        ix_staticLabels[i].MouseUp += itemStatic_MouseUp;
                        ix_staticLabels[i].Tag = i;
                    }
                    ix_staticLabels[i].Location = new Point((int)ix_offsetX + (int)(x * ix_ScaleX), (int)ix_offsetY + (int)(y * ix_ScaleY));
                    ix_staticLabels[i].Size = new Size(100, 17);
                    ix_staticLabels[i].Text = labelText;
                    ix_staticLabels[i].Visible = true;
                    panel_overlay.Controls.Add(ix_staticLabels[i]);
                    // A logo-index label may still carry m_fontSizeLogo from an earlier prefix
                    // entry, so the normal font size is set back here.
                    if(i == C_OP_STATIC_MOVE || i == C_OP_FIELD_MOVE)
                        ix_staticLabels[i].Font = new Font("Lucida Sans Typewriter", m_fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    ix_staticLabels[i].BringToFront();
                }
            }
            // Layout resumes once, after every index in the chosen range has been handled,
            // including the single-index case.
            panel_overlay.ResumeLayout(false);
            panel_overlay.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Copies the m_overlay flags and the twelve channel titles into the form, then calls six
        /// CheckedChanged handlers directly with a null sender and null args. Setting Checked to
        /// the value it already has raises no CheckedChanged event, so these direct calls make each
        /// handler run even when nothing changed.
        /// </summary>
        private void formReset() {
            cbx_addDateTime.Checked = m_overlay.datetimeEnable;
            // The menu item takes the state of the checkbox set just above, so both show the
            // m_overlay value.
            tsmi_showClock.Checked = cbx_addDateTime.Checked;
            cbx_label.Checked = m_overlay.labelEnable;
            tsmi_showTitles.Checked = cbx_label.Checked;
            cbx_addEvent.Checked = m_overlay.eventEnable;
            cbx_addComment.Checked = m_overlay.commentEnable;
            cbx_enable.Checked = m_overlay.overlayEnable;

            sle_title_ch1.Text = m_overlay.labelTitle1;
            sle_title_ch2.Text = m_overlay.labelTitle2;
            sle_title_ch3.Text = m_overlay.labelTitle3;
            sle_title_ch4.Text = m_overlay.labelTitle4;
            sle_title_ch5.Text = m_overlay.labelTitle5;
            sle_title_ch6.Text = m_overlay.labelTitle6;
            sle_title_ch7.Text = m_overlay.labelTitle7;
            sle_title_ch8.Text = m_overlay.labelTitle8;
            sle_title_ch9.Text = m_overlay.labelTitle9;
            sle_title_ch10.Text = m_overlay.labelTitle10;
            sle_title_ch11.Text = m_overlay.labelTitle11;
            sle_title_ch12.Text = m_overlay.labelTitle12;
            updateStaticMenu();
            // The direct calls come after every assignment, so each handler runs against the fully
            // updated controls.
            cbx_enable_CheckedChanged(null, null);
            cbx_addDateTime_CheckedChanged(null, null);
            cbx_showFieldData_CheckedChanged(null, null);
            cbx_label_CheckedChanged(null, null);
            cbx_addEvent_CheckedChanged(null, null);
            cbx_addComment_CheckedChanged(null, null);
        }

        /// <summary>
        /// Sets ib_closing before anything else, so the flag is already true while
        /// cf_restoreCharacter, the close callback, send2MSTDVR and Close run. The callback
        /// receives this form and is skipped when it is null. send2MSTDVR is called with 109 and
        /// this form's Handle only when ix_DVR_hWnd is not IntPtr.Zero.
        /// </summary>
        private void btn_close_Click(object sender, EventArgs e) {
            ib_closing = true;
            cf_restoreCharacter();
            if(this.icb_CloseEvent != null)
                this.icb_CloseEvent(this);
            if(ix_DVR_hWnd != IntPtr.Zero) {
                send2MSTDVR(109, this.Handle);
            }
            Close();
        }

    }

}

#pragma warning restore 1591
