/*
 * A masked text box for hh:mm:ss durations: the TimeSpan setters write the value's text into the
 * box, and on validation the typed text is parsed back into the stored TimeSpan, or the box turns
 * red.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace SYVANEX.Lib
{
	public class TimeSpanTextBox : MaskedTextBox
	{
		private TimeSpan timeSpan;
        private Color backColor;
		private IContainer components;

		public TimeSpan TimeSpan 
		{
			get
			{
				return timeSpan;
			}
			set
			{
				if(value != timeSpan)
				{
					timeSpan = value;
					Text = timeSpan.ToString();
				}
			}
		}

		public uint Seconds
		{
			get
			{
				// The cast drops fractions, e.g. 90.7 seconds reads as 90.
				return (uint)timeSpan.TotalSeconds;
			}
			set 
			{
				TimeSpan = TimeSpan.FromSeconds(value);
			}
		}

		public uint MilliSeconds
		{
			get
			{
				return (uint)timeSpan.TotalMilliseconds;
			}
			set
			{
				TimeSpan = TimeSpan.FromMilliseconds(value);
			}
		}

		public TimeSpanTextBox()
		{
			InitializeComponent();
			ValidatingType = typeof(TimeSpan);
			InsertKeyMode = InsertKeyMode.Overwrite;
			Mask = "00:00:00";
            Text = Mask;
            TypeValidationCompleted += TypeValidationCompletedH;
            backColor = this.BackColor;
        }

        private void TypeValidationCompletedH(object sender, TypeValidationEventArgs e)
        {
            if (e.IsValidInput)
            {
                // Only the field is set, so typed input is not reformatted the way the TimeSpan
                // setter rewrites Text.
                timeSpan = (TimeSpan)e.ReturnValue;
                this.BackColor = backColor;
            }
            else
            {
                this.BackColor = Color.Red;
                // Cancelling keeps focus in the box until the input parses.
                e.Cancel = true;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // In overwrite mode this makes typing after focus replace digits from the first
            // position.
            SelectionStart = 0;
            base.OnGotFocus(e);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
