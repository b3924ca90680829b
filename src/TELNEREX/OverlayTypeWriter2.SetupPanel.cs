using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELNEREX
{
	public partial class OverlayTypeWriter2 : Form
	{
		// F1 or the setup button: the setup panel shows the overlay's size, clock and auto-clear
		// settings
		private void btn_show_setup_Click(object sender, EventArgs e)
		{
			cf_restoreCharacter();
			ix_SetupSelectedWidth = m_overlay.overlayWidth;
			ix_SetupSelectedHeight = m_overlay.overlayHeight;
			ddlb_setup_overlaySize.Text = ix_SetupSelectedWidth.ToString() + " x " + ix_SetupSelectedHeight.ToString();

			if (!m_overlay.datetimeEnable)
				rb_setup_RTCoff.Checked = true;
			else if (m_overlay.datetime2Enable)
				rb_setup_RTCsplit.Checked = true;
			else
				rb_setup_RTCsingle.Checked = true;
			sle_setup_clock1format.Text = m_overlay.datetimeUseSTD ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat;
			sle_setup_clock2format.Text = (m_overlay.datetime2Format == "") ? "HH:mm:ss" : m_overlay.datetime2Format;

			cbx_autoClear.Checked = m_overlay.autoclearEnable;
			sle_autoClearTimeout.Text = m_overlay.autoclearTimeOut.ToString();

			ib_setupShowing = true;
			panel_setup.Visible = true;
			panel_setup.BringToFront();
			ddlb_setup_overlaySize.Focus();
		}

		// close (or Escape) stores what the setup panel shows into the overlay
		private void btn_setup_close_Click(object sender, EventArgs e)
		{
			// clock: off, one clock, or split into two clocks
			bool clock2 = rb_setup_RTCsplit.Checked;
			cf_overlayOptions("date2", clock2.ToString());
			cf_overlayOptions("date", (!rb_setup_RTCoff.Checked).ToString());
			string format = sle_setup_clock1format.Text;
			if (format != (m_overlay.datetimeUseSTD ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat) && cf_isDateFormat(format))
			{
				m_overlay.datetimeUseSTD = false;
				m_overlay.datetimeFormat = format;
			}
			if (cf_isDateFormat(sle_setup_clock2format.Text))
				m_overlay.datetime2Format = sle_setup_clock2format.Text;
			cbx_addDateTime_CheckedChanged(null, null);

			m_overlay.autoclearEnable = cbx_autoClear.Checked;
			int timeout;
			if (int.TryParse(sle_autoClearTimeout.Text.Trim(), out timeout) && timeout >= 0)
				m_overlay.autoclearTimeOut = timeout;
			else
				sle_autoClearTimeout.Text = m_overlay.autoclearTimeOut.ToString();
			m_overlay.save();

			ib_setupShowing = false;
			panel_setup.Visible = false;

			// a new size "W x H" re-opens the device and re-lays the editor out as the configure
			// form does
			string[] size = ddlb_setup_overlaySize.Text.ToLower().Split('x');
			int width, height;
			if (size.Length == 2 && int.TryParse(size[0].Trim(), out width) && int.TryParse(size[1].Trim(), out height)
				&& width > 0 && width <= 170 && height > 0 && height <= 59)
			{
				ix_SetupSelectedWidth = width;
				ix_SetupSelectedHeight = height;
				if (width != m_overlay.overlayWidth || height != m_overlay.overlayHeight)
				{
					m_overlay.overlayWidth = width;
					m_overlay.overlayHeight = height;
					m_overlay.save();
					// the device setter re-opens an enabled overlay with the new size
					m_overlay.overlayDevice = m_overlay.overlayDevice;
					wf_configureClosed(this);
				}
			}
			ddlb_setup_overlaySize.Text = m_overlay.overlayWidth.ToString() + " x " + m_overlay.overlayHeight.ToString();
			sle_panelFocus.Focus();
		}

		// a clock format is usable when DateTime can format with it
		private static bool cf_isDateFormat(string format)
		{
			if (format == null || format.Trim() == "")
				return false;
			try
			{
				DateTime.Now.ToString(format);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
		}

		// a grid row's width: its columns in its fixed-pitch font, plus the 3px margins each side
		// (the measure of 2n less that of n columns drops the text renderer's own padding)
		private static int cf_gridRowWidth(int a_cols, Font a_font)
		{
			return TextRenderer.MeasureText(new string('0', 2 * a_cols), a_font).Width
				- TextRenderer.MeasureText(new string('0', a_cols), a_font).Width + 6;
		}

		// The ruler shows one digit per column in the grid's font, so when wf_configureClosed
		// changes the columns or the font, the fixed-size rows (and the row numbers) take its new
		// size, as auto-sized rows would, before the column scale is read from label0.Width.
		private void label_X_Changed(object sender, EventArgs e)
		{
			if (m_line == null)
				return;
			Size l_size = new Size(cf_gridRowWidth(label_X.Text.Length, label_X.Font), label_X.PreferredHeight);
			for (int i = 0; i < 59; i++)
			{
				m_line[i].Size = l_size;
				m_labels[i].Height = l_size.Height;
			}
		}

		// the titles panel's per-channel titles go to the overlay
		private void btn_tedit_close_Click(object sender, EventArgs e)
		{
			m_overlay.labelTitle1 = sle_title_ch1.Text;
			m_overlay.labelTitle2 = sle_title_ch2.Text;
			m_overlay.labelTitle3 = sle_title_ch3.Text;
			m_overlay.labelTitle4 = sle_title_ch4.Text;
			m_overlay.labelTitle5 = sle_title_ch5.Text;
			m_overlay.labelTitle6 = sle_title_ch6.Text;
			m_overlay.labelTitle7 = sle_title_ch7.Text;
			m_overlay.labelTitle8 = sle_title_ch8.Text;
			m_overlay.labelTitle9 = sle_title_ch9.Text;
			m_overlay.labelTitle10 = sle_title_ch10.Text;
			m_overlay.labelTitle11 = sle_title_ch11.Text;
			m_overlay.labelTitle12 = sle_title_ch12.Text;
			m_overlay.refresh();
			m_overlay.save();

			ib_titlesShowing = false;
			Util.AnimateWindow(panel_titles.Handle, 500, (int)(AW_FLAG.AW_HIDE | AW_FLAG.AW_SLIDE | AW_FLAG.AW_HOR_POSITIVE));
			sle_panelFocus.Focus();
		}

		// the labels panel: label N's text (img:// for the image labels 11 and 12) and whether it
		// shows on the current page
		private void btn_ledit_close_Click(object sender, EventArgs e)
		{
			TextBox[] texts = { sle_label_1, sle_label_2, sle_label_3, sle_label_4, sle_label_5, sle_label_6,
								sle_label_7, sle_label_8, sle_label_9, sle_label_10, sle_label_11, sle_label_12 };
			CheckBox[] pages = { cbx_label_showOnPage1, cbx_label_showOnPage2, cbx_label_showOnPage3, cbx_label_showOnPage4,
								 cbx_label_showOnPage5, cbx_label_showOnPage6, cbx_label_showOnPage7, cbx_label_showOnPage8,
								 cbx_label_showOnPage9, cbx_label_showOnPage10, cbx_label_showOnPage11, cbx_label_showOnPage12 };
			int pageBit = getLayerFromPage;

			for (int i = 0; i < 12; i++)
			{
				string text = texts[i].Text;
				if (i >= 10)
				{
					bool isImage = (i == 10) ? cbx_label_isImage_11.Checked : cbx_label_isImage_12.Checked;
					bool hasPrefix = text.ToLower().StartsWith("img://");
					if (isImage && !hasPrefix && text.Trim() != "")
						text = "img://" + text.Trim();
					else if (!isImage && hasPrefix)
						text = text.Substring(6);
				}
				m_overlay.setStaticLabelInfo(i + 1, text);

				int layer = m_overlay.staticField_GetLayer(i);
				if (pages[i].Checked)
					layer |= pageBit;
				else
					layer &= ~pageBit;
				m_overlay.staticField_SetLayer(i, layer);
			}
			OverlayRefreshStaticLabels(false);
			m_overlay.refresh();

			ib_labelsShowing = false;
			Util.AnimateWindow(panel_labels.Handle, 500, (int)(AW_FLAG.AW_HIDE | AW_FLAG.AW_SLIDE | AW_FLAG.AW_HOR_POSITIVE));
			sle_panelFocus.Focus();
		}
	}
}
