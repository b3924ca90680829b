/*
 * Holds a fixed grid of character bytes for a text overlay. vtxtOverlay owns a
 * vtxtOverlayFrameBuffer, which owns one vtxtOverlayLine per row. Writes go through set, which
 * silently ignores a row or column out of range. Reads go through extract, which turns a span of
 * columns in one row into a trimmed string and shows unset cells as spaces. The default size is 52
 * columns by 19 rows.
 */
namespace TELNEREX
{
	public class vtxtOverlayLine
	{
		//----------------------------------------
		public byte[] col_active;
		//----------------------------------------
		public int width;
		//----------------------------------------
		public vtxtOverlayLine(int aWidth)
		{
			//--
			width = aWidth;
			// A zero byte marks an empty cell.
			col_active = new byte[width];
			//--
			for (int t = 0; t < width; t++)
			{
				col_active[t] = (byte)0;
			}
		}
		//----------------------------------------
		public void clear()
		{
			for (int t = 0; t < width; t++)
			{
				col_active[t] = (byte)0;
			}
		}
		//----------------------------------------
		public string extract(int aFrom, int aTo)
		{
			byte[] result = new byte[width];
			string r;

			int from = aFrom;
			// With width 52, extract(10, 60) clamps to to 51 and reads 42 cells. A negative from
			// is raised to 0.
			int to = aTo; if (to >= width) to = width - 1;
			if (from < 0) from = 0;
			// A span whose from equals to also returns "", so a single column cannot be read on
			// its own.
			if (from >= to || to < from) return "";
			int y = from;
			int f = 0;
			for (; y <= to; y++)
			{
				//--
				if (col_active[y] == 0)
					result[f++] = (byte)32;
				else
					result[f++] = col_active[y];

			}

			// Cells are decoded as UTF-8, and Trim then removes leading and trailing blank cells.
			r = System.Text.Encoding.UTF8.GetString(result, 0, f);
			return r.Trim();
		}
		//----------------------------------------
		public void set(int oColumn, byte value)
		{
			if (oColumn < 0 || oColumn >= width) return;
			col_active[oColumn] = value;
		}
		//----------------------------------------
	}
	//----------------------------------------------
	//==============================================
	//----------------------------------------------
	public class vtxtOverlayFrameBuffer
	{
		//----------------------------------------
		public vtxtOverlayLine[] row;
		//----------------------------------------
		public int height = 19;
		public int width = 52;
		//----------------------------------------
		public vtxtOverlayFrameBuffer(int aWidth, int aHeight)
		{
			//--
			height = aHeight;
			width = aWidth;
			// The constructor arguments replace the 52 by 19 field defaults.
			row = new vtxtOverlayLine[height];

			for (int t = 0; t < height; t++) row[t] = new vtxtOverlayLine(width);

		}
		//----------------------------------------
		public void clear()
		{
			for (int t = 0; t < height; t++)
			{
				row[t].clear();
			}
		}
		//----------------------------------------
		public string extract(int oLine, int oFrom, int oTo)
		{
			if (oLine < 0 || oLine >= height) return "";
			return row[oLine].extract(oFrom, oTo);
		}
		//----------------------------------------
		public void set(int oRow, int oColumn, byte value)
		{
			if (oRow < 0 || oRow >= height) return;
			row[oRow].set(oColumn, value);
		}
		//----------------------------------------
	}
	//----------------------------------------------
	//==============================================
	//----------------------------------------------
	public class vtxtOverlay
	{
		//----------------------------------------
		public vtxtOverlayFrameBuffer fb;
		//----------------------------------------
		public int height = 19;
		public int width = 52;
		//----------------------------------------
		public int curx = 0;
		public int cury = 0;
		//----------------------------------------
		public vtxtOverlay()
		{
			// Field initializers run before this body, so the buffer gets the default 52 by 19
			// size.
			fb = new vtxtOverlayFrameBuffer(width, height);
		}
		//----------------------------------------
		public vtxtOverlay(int aWidth, int aHeight)
		{
			// fb is sized from these values. Changing height or width later does not resize it.
			height = aHeight;
			width = aWidth;
			fb = new vtxtOverlayFrameBuffer(width, height);
		}
		//----------------------------------------
		public void clear()
		{
			fb.clear();
		}
		//----------------------------------------
	}
	//----------------------------------------------
}
