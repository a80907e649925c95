/*
 * A dialog that edits the MP4 recording settings and three on/off switches. Each property reads or
 * writes one control directly, so the caller sets them before ShowDialog and reads them back after
 * OK. The OK and Cancel buttons, and Enter and Esc through AcceptButton and CancelButton, close
 * the dialog with the matching result.
 */
namespace MyAxViewClass
{
    using System.Windows.Forms;

    /// <summary>
    /// Options, Devices Option: the MP4 recording settings and the audio, aspect and mute switches.
    /// FormCapture sets the properties before ShowDialog and reads them back after OK.
    /// </summary>
    public class FormDeviceOption : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lMp4Videobitrate;
        private System.Windows.Forms.TextBox tMp4Videobitrate;
        private System.Windows.Forms.Label lMp4Audiobitrate;
        private System.Windows.Forms.TextBox tMp4Audiobitrate;
        private System.Windows.Forms.Label lMp4AudioSamplerate;
        private System.Windows.Forms.TextBox tMp4AudioSamplerate;
        private System.Windows.Forms.Label lMp4Audiochannel;
        private System.Windows.Forms.TextBox tMp4Audiochannel;
        private System.Windows.Forms.Label lMp4Width;
        private System.Windows.Forms.TextBox tMp4Width;
        private System.Windows.Forms.Label lMp4Height;
        private System.Windows.Forms.TextBox tMp4Height;
        private System.Windows.Forms.Label lMp4FrameRate;
        private System.Windows.Forms.TextBox tMp4FrameRate;
        private System.Windows.Forms.CheckBox cbCaptureAudio;
        private System.Windows.Forms.CheckBox cbAspectRatio;
        private System.Windows.Forms.CheckBox cbTvMute;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The text passes through exactly as typed: nothing here checks that it is a number, so
        /// the caller must parse it and deal with an empty or invalid entry.
        /// </summary>
        public string Mp4Videobitrate
        {
            get { return tMp4Videobitrate.Text; }
            set { tMp4Videobitrate.Text = value; }
        }

        public string Mp4Audiobitrate
        {
            get { return tMp4Audiobitrate.Text; }
            set { tMp4Audiobitrate.Text = value; }
        }

        public string Mp4AudioSamplerate
        {
            get { return tMp4AudioSamplerate.Text; }
            set { tMp4AudioSamplerate.Text = value; }
        }

        public string Mp4Audiochannel
        {
            get { return tMp4Audiochannel.Text; }
            set { tMp4Audiochannel.Text = value; }
        }

        public string Mp4Width
        {
            get { return tMp4Width.Text; }
            set { tMp4Width.Text = value; }
        }

        public string Mp4Height
        {
            get { return tMp4Height.Text; }
            set { tMp4Height.Text = value; }
        }

        public string Mp4FrameRate
        {
            get { return tMp4FrameRate.Text; }
            set { tMp4FrameRate.Text = value; }
        }

        /// <summary>
        /// Each switch maps to the Checked state of one check box.
        /// </summary>
        public bool bCaptureAudio
        {
            get { return cbCaptureAudio.Checked; }
            set { cbCaptureAudio.Checked = value; }
        }

        public bool bAspectRatio
        {
            get { return cbAspectRatio.Checked; }
            set { cbAspectRatio.Checked = value; }
        }

        public bool bTvMute
        {
            get { return cbTvMute.Checked; }
            set { cbTvMute.Checked = value; }
        }

        /// <summary>
        /// Builds the controls; the properties work only after this has run.
        /// </summary>
        public FormDeviceOption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true, that is, when
            // Dispose is called from code; base.Dispose then releases the form and its controls.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lMp4Videobitrate = new System.Windows.Forms.Label();
            this.tMp4Videobitrate = new System.Windows.Forms.TextBox();
            this.lMp4Audiobitrate = new System.Windows.Forms.Label();
            this.tMp4Audiobitrate = new System.Windows.Forms.TextBox();
            this.lMp4AudioSamplerate = new System.Windows.Forms.Label();
            this.tMp4AudioSamplerate = new System.Windows.Forms.TextBox();
            this.lMp4Audiochannel = new System.Windows.Forms.Label();
            this.tMp4Audiochannel = new System.Windows.Forms.TextBox();
            this.lMp4Width = new System.Windows.Forms.Label();
            this.tMp4Width = new System.Windows.Forms.TextBox();
            this.lMp4Height = new System.Windows.Forms.Label();
            this.tMp4Height = new System.Windows.Forms.TextBox();
            this.lMp4FrameRate = new System.Windows.Forms.Label();
            this.tMp4FrameRate = new System.Windows.Forms.TextBox();
            this.cbCaptureAudio = new System.Windows.Forms.CheckBox();
            this.cbAspectRatio = new System.Windows.Forms.CheckBox();
            this.cbTvMute = new System.Windows.Forms.CheckBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lMp4Videobitrate
            // 
            this.lMp4Videobitrate.Location = new System.Drawing.Point(12, 12);
            this.lMp4Videobitrate.Name = "lMp4Videobitrate";
            this.lMp4Videobitrate.Size = new System.Drawing.Size(140, 22);
            this.lMp4Videobitrate.TabIndex = 0;
            this.lMp4Videobitrate.Text = "Video bitrate:";
            this.lMp4Videobitrate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4Videobitrate
            // 
            this.tMp4Videobitrate.Location = new System.Drawing.Point(158, 12);
            this.tMp4Videobitrate.Name = "tMp4Videobitrate";
            this.tMp4Videobitrate.Size = new System.Drawing.Size(120, 22);
            this.tMp4Videobitrate.TabIndex = 1;
            // 
            // lMp4Audiobitrate
            // 
            this.lMp4Audiobitrate.Location = new System.Drawing.Point(12, 42);
            this.lMp4Audiobitrate.Name = "lMp4Audiobitrate";
            this.lMp4Audiobitrate.Size = new System.Drawing.Size(140, 22);
            this.lMp4Audiobitrate.TabIndex = 2;
            this.lMp4Audiobitrate.Text = "Audio bitrate:";
            this.lMp4Audiobitrate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4Audiobitrate
            // 
            this.tMp4Audiobitrate.Location = new System.Drawing.Point(158, 42);
            this.tMp4Audiobitrate.Name = "tMp4Audiobitrate";
            this.tMp4Audiobitrate.Size = new System.Drawing.Size(120, 22);
            this.tMp4Audiobitrate.TabIndex = 3;
            // 
            // lMp4AudioSamplerate
            // 
            this.lMp4AudioSamplerate.Location = new System.Drawing.Point(12, 72);
            this.lMp4AudioSamplerate.Name = "lMp4AudioSamplerate";
            this.lMp4AudioSamplerate.Size = new System.Drawing.Size(140, 22);
            this.lMp4AudioSamplerate.TabIndex = 4;
            this.lMp4AudioSamplerate.Text = "Audio sample rate:";
            this.lMp4AudioSamplerate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4AudioSamplerate
            // 
            this.tMp4AudioSamplerate.Location = new System.Drawing.Point(158, 72);
            this.tMp4AudioSamplerate.Name = "tMp4AudioSamplerate";
            this.tMp4AudioSamplerate.Size = new System.Drawing.Size(120, 22);
            this.tMp4AudioSamplerate.TabIndex = 5;
            // 
            // lMp4Audiochannel
            // 
            this.lMp4Audiochannel.Location = new System.Drawing.Point(12, 102);
            this.lMp4Audiochannel.Name = "lMp4Audiochannel";
            this.lMp4Audiochannel.Size = new System.Drawing.Size(140, 22);
            this.lMp4Audiochannel.TabIndex = 6;
            this.lMp4Audiochannel.Text = "Audio channels:";
            this.lMp4Audiochannel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4Audiochannel
            // 
            this.tMp4Audiochannel.Location = new System.Drawing.Point(158, 102);
            this.tMp4Audiochannel.Name = "tMp4Audiochannel";
            this.tMp4Audiochannel.Size = new System.Drawing.Size(120, 22);
            this.tMp4Audiochannel.TabIndex = 7;
            // 
            // lMp4Width
            // 
            this.lMp4Width.Location = new System.Drawing.Point(12, 132);
            this.lMp4Width.Name = "lMp4Width";
            this.lMp4Width.Size = new System.Drawing.Size(140, 22);
            this.lMp4Width.TabIndex = 8;
            this.lMp4Width.Text = "Frame width:";
            this.lMp4Width.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4Width
            // 
            this.tMp4Width.Location = new System.Drawing.Point(158, 132);
            this.tMp4Width.Name = "tMp4Width";
            this.tMp4Width.Size = new System.Drawing.Size(120, 22);
            this.tMp4Width.TabIndex = 9;
            // 
            // lMp4Height
            // 
            this.lMp4Height.Location = new System.Drawing.Point(12, 162);
            this.lMp4Height.Name = "lMp4Height";
            this.lMp4Height.Size = new System.Drawing.Size(140, 22);
            this.lMp4Height.TabIndex = 10;
            this.lMp4Height.Text = "Frame height:";
            this.lMp4Height.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4Height
            // 
            this.tMp4Height.Location = new System.Drawing.Point(158, 162);
            this.tMp4Height.Name = "tMp4Height";
            this.tMp4Height.Size = new System.Drawing.Size(120, 22);
            this.tMp4Height.TabIndex = 11;
            // 
            // lMp4FrameRate
            // 
            this.lMp4FrameRate.Location = new System.Drawing.Point(12, 192);
            this.lMp4FrameRate.Name = "lMp4FrameRate";
            this.lMp4FrameRate.Size = new System.Drawing.Size(140, 22);
            this.lMp4FrameRate.TabIndex = 12;
            this.lMp4FrameRate.Text = "Frame rate:";
            this.lMp4FrameRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tMp4FrameRate
            // 
            this.tMp4FrameRate.Location = new System.Drawing.Point(158, 192);
            this.tMp4FrameRate.Name = "tMp4FrameRate";
            this.tMp4FrameRate.Size = new System.Drawing.Size(120, 22);
            this.tMp4FrameRate.TabIndex = 13;
            // 
            // cbCaptureAudio
            // 
            this.cbCaptureAudio.Location = new System.Drawing.Point(158, 222);
            this.cbCaptureAudio.Name = "cbCaptureAudio";
            this.cbCaptureAudio.Size = new System.Drawing.Size(160, 24);
            this.cbCaptureAudio.TabIndex = 14;
            this.cbCaptureAudio.Text = "Capture audio";
            // 
            // cbAspectRatio
            // 
            this.cbAspectRatio.Location = new System.Drawing.Point(158, 250);
            this.cbAspectRatio.Name = "cbAspectRatio";
            this.cbAspectRatio.Size = new System.Drawing.Size(160, 24);
            this.cbAspectRatio.TabIndex = 15;
            this.cbAspectRatio.Text = "Keep aspect ratio";
            // 
            // cbTvMute
            // 
            this.cbTvMute.Location = new System.Drawing.Point(158, 278);
            this.cbTvMute.Name = "cbTvMute";
            this.cbTvMute.Size = new System.Drawing.Size(160, 24);
            this.cbTvMute.TabIndex = 16;
            this.cbTvMute.Text = "TV mute";
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(96, 314);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(90, 30);
            this.bOK.TabIndex = 17;
            this.bOK.Text = "OK";
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(198, 314);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(90, 30);
            this.bCancel.TabIndex = 18;
            this.bCancel.Text = "Cancel";
            // 
            // FormDeviceOption
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(330, 358);
            this.Controls.Add(this.lMp4Videobitrate);
            this.Controls.Add(this.tMp4Videobitrate);
            this.Controls.Add(this.lMp4Audiobitrate);
            this.Controls.Add(this.tMp4Audiobitrate);
            this.Controls.Add(this.lMp4AudioSamplerate);
            this.Controls.Add(this.tMp4AudioSamplerate);
            this.Controls.Add(this.lMp4Audiochannel);
            this.Controls.Add(this.tMp4Audiochannel);
            this.Controls.Add(this.lMp4Width);
            this.Controls.Add(this.tMp4Width);
            this.Controls.Add(this.lMp4Height);
            this.Controls.Add(this.tMp4Height);
            this.Controls.Add(this.lMp4FrameRate);
            this.Controls.Add(this.tMp4FrameRate);
            this.Controls.Add(this.cbCaptureAudio);
            this.Controls.Add(this.cbAspectRatio);
            this.Controls.Add(this.cbTvMute);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDeviceOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Devices Option";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
