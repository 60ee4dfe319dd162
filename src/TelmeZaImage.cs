/*
 * A Windows Forms user control, visible to COM, shows an image centred on a black picture box that
 * fills the control. Callers set Value to any object that ImageConverter can turn into an Image,
 * and the previous image is disposed once the new one is in place. At COM registration, static
 * functions add a Control subkey and a CodeBase value to the class key, and at unregistration they
 * remove them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace VelroVio
{
	[System.Runtime.InteropServices.ProgId("VelroVio.TelmeZaImage")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class TelmeZaImage : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox picControl;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.picControl = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picControl)).BeginInit();
			this.SuspendLayout();

			this.picControl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
			this.picControl.BackColor = System.Drawing.Color.Black;
			this.picControl.Location = new System.Drawing.Point(0, 0);
			this.picControl.Name = "picControl";
			this.picControl.Size = new System.Drawing.Size(316, 247);
			this.picControl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picControl.TabIndex = 0;
			this.picControl.TabStop = false;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.picControl);
			this.Name = "TelmeZaImage";
			this.Size = new System.Drawing.Size(319, 247);
			((System.ComponentModel.ISupportInitialize)(this.picControl)).EndInit();
			this.ResumeLayout(false);
		}

		[System.Runtime.InteropServices.ComVisible(true)]

		public object Value {
			set
			{
				Image old = picControl.Image;
				// ConvertFrom runs before anything is disposed, so if the conversion throws, the
				// current image stays shown.
				picControl.Image = (Image)imgconv.ConvertFrom(value);
				// Disposing only after the swap means the picture box never holds a disposed
				// image.
				if (old != null) old.Dispose();
			}
			}


		 
        private static ImageConverter imgconv = new ImageConverter();


        public TelmeZaImage()
        {
            this.InitializeComponent();
        }

        
        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            // The key arrives as a full path, but ClassesRoot.OpenSubKey needs it relative to that
            // root.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            Microsoft.Win32.RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            k.Close();
        }

        [System.Runtime.InteropServices.ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
	        StringBuilder sb = new StringBuilder(key);
	        sb.Replace(@"HKEY_CLASSES_ROOT\", "");

	        Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

          // Unregistering a class whose key is absent returns without doing anything.
          if (k == null) return;

	        k.DeleteSubKey("Control", false);

	        Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
	        inprocServer32.DeleteValue("CodeBase", false);
	        inprocServer32.Close();

	        k.Close();
        }
	}
}
