/*
 * Label that shows status text inside HUDTips. It breaks long text into one line per sentence and
 * sizes itself to the measured text plus padding. It also draws a gray one-pixel border.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
	public class TextTip : Label
	{
		/// <summary>
		/// Public static and writable, so changing it affects every TextTip.
		/// </summary>
		public static int MAX_TEXT_LENGTH_IN_SINGLE_LINE = 50;
		#region Declarations
		private HUDTips mParent = null;
		string mOriginalText = String.Empty;
		string mWrappedText = String.Empty;
		#endregion

		#region Constructors
		public TextTip()
		{
			this.ResizeRedraw = true;
			this.DoubleBuffered = true;
		}

		#endregion

		#region Propeties
		public string TipText
		{
			get { return this.Text; }

			set
			{
				// The comparison uses the text as given, not the wrapped text that the getter
				// returns.
				if (mOriginalText == value)
				{
					return;
				}
				mOriginalText = value;

				mWrappedText = String.Empty;
				if (value.Length > MAX_TEXT_LENGTH_IN_SINGLE_LINE)
				{
					// tip text wrapper
					string[] sentences = value.Split(new char[] { '.' });
					int parsedSentenceCount = 0;
					foreach (string sentence in sentences)
					{
						++parsedSentenceCount;
						mWrappedText += sentence + ".";
						if (parsedSentenceCount != sentences.Length)
						{
							mWrappedText += Environment.NewLine;
						}
					}
					mWrappedText = mWrappedText.Substring(0, mWrappedText.Length - 1);
				}
				else
				{
					mWrappedText = value;
				}

				mWrappedText = mWrappedText.Trim();

				// The size is set before Text, so the owning HUDTips, through SizeChanged, resizes
				// to fit the new text.
				Size measuredTextSize = TextRenderer.MeasureText(mWrappedText, this.Font);
				measuredTextSize.Width = measuredTextSize.Width + (this.Padding.Left + this.Padding.Right);
				measuredTextSize.Height = measuredTextSize.Height + (this.Padding.Top + this.Padding.Bottom);
				Size = measuredTextSize;

				Refresh();
				Text = mWrappedText;
			}
		}

		#endregion

		#region Public Methods
		public void SetParent(HUDTips parent)
		{
			mParent = parent;
		}
		#endregion

		/// <summary>
		/// Draws the border one pixel in from the right and bottom edges of the clip rectangle so
		/// that it stays inside the painted area.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawRectangle(Pens.DimGray, new Rectangle(
				e.ClipRectangle.X,
				e.ClipRectangle.Y,
				e.ClipRectangle.Width - 1,
				e.ClipRectangle.Height - 1));
		}
	}
}
