using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// The RTF work of RTFConvertor, done with a rich-text control on a single-threaded-apartment
	/// thread. The inputs and the results are the static fields: RTFText (and Text, FontStyle,
	/// FontSize, FontColor, FontName, PixelWidth for the edits) in, RTFString or the query field
	/// out. An edit applies to the whole text; a query reads the first character.
	/// </summary>
	internal static class RTFConvertorSTA
	{
		public static string RTFText;
		public static string Text;
		public static string RTFString;
		public static FontStyle FontStyle;
		public static float FontSize;
		public static Color FontColor;
		public static string FontName;
		public static int PixelWidth;

		[ThreadStatic]
		private static RichTextBox mTextBox;

		private static RichTextBox Load()
		{
			if (mTextBox == null)
				mTextBox = new RichTextBox();
			mTextBox.Rtf = RTFText;
			return mTextBox;
		}

		/// <summary>
		/// Loads RTFText and selects the first character, whose format stands for the whole text.
		/// </summary>
		private static RichTextBox LoadFirst()
		{
			RichTextBox box = Load();
			box.Select(0, box.TextLength > 0 ? 1 : 0);
			return box;
		}

		private static RichTextBox LoadAll()
		{
			RichTextBox box = Load();
			box.Select(0, box.TextLength);
			return box;
		}

		/// <summary>
		/// Replaces the whole text by Text in the format of the first character.
		/// </summary>
		public static void ApplyText()
		{
			RichTextBox box = LoadFirst();
			Font font = box.SelectionFont;
			Color color = box.SelectionColor;
			box.Select(0, box.TextLength);
			box.SelectedText = Text ?? String.Empty;
			box.Select(0, box.TextLength);
			if (font != null)
				box.SelectionFont = font;
			box.SelectionColor = color;
			RTFString = box.Rtf;
		}

		public static void ApplyFontStyle()
		{
			RichTextBox box = LoadAll();
			Font font = box.SelectionFont ?? box.Font;
			box.SelectionFont = new Font(font.FontFamily, font.Size, FontStyle);
			RTFString = box.Rtf;
		}

		public static void ApplyFontSize()
		{
			RichTextBox box = LoadAll();
			Font font = box.SelectionFont ?? box.Font;
			box.SelectionFont = new Font(font.FontFamily, FontSize, font.Style);
			RTFString = box.Rtf;
		}

		public static void ApplyFontColor()
		{
			RichTextBox box = LoadAll();
			box.SelectionColor = FontColor;
			RTFString = box.Rtf;
		}

		public static void ApplyFontName()
		{
			RichTextBox box = LoadAll();
			Font font = box.SelectionFont ?? box.Font;
			box.SelectionFont = new Font(FontName, font.Size, font.Style);
			RTFString = box.Rtf;
		}

		public static void GetText()
		{
			Text = Load().Text;
		}

		/// <summary>
		/// The text with a line break wherever the control, PixelWidth wide, wraps a line.
		/// </summary>
		public static void GetWrappedText()
		{
			if (mTextBox == null)
				mTextBox = new RichTextBox();
			mTextBox.WordWrap = true;
			mTextBox.Width = PixelWidth;
			RichTextBox box = Load();
			string text = box.Text;
			StringBuilder sb = new StringBuilder();
			int line = 0;
			for (int i = 0; i < text.Length; i++)
			{
				int current = box.GetLineFromCharIndex(i);
				if (current != line && i > 0 && text[i - 1] != '\n')
					sb.Append(Environment.NewLine);
				line = current;
				sb.Append(text[i]);
			}
			Text = sb.ToString();
		}

		public static void GetFontStyle()
		{
			Font font = LoadFirst().SelectionFont;
			FontStyle = font != null ? font.Style : FontStyle.Regular;
		}

		public static void GetFontSize()
		{
			Font font = LoadFirst().SelectionFont;
			FontSize = font != null ? font.SizeInPoints : 0.0f;
		}

		public static void GetFontColor()
		{
			FontColor = LoadFirst().SelectionColor;
		}

		public static void GetFontName()
		{
			Font font = LoadFirst().SelectionFont;
			FontName = font != null ? font.Name : null;
		}
	}
}
