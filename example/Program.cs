// Plays the host's part, as Mono has no COM: "FILE" is an ActiveX container showing the image,
// "/register" and "/unregister" are regasm's part.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VelroVio
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string clsid = @"CLSID\{" + typeof(TelmeZaImage).GUID + "}";
			if (args[0] == "/register")
			{
				Registry.ClassesRoot.CreateSubKey(clsid + @"\InprocServer32").Close();
				TelmeZaImage.RegisterClass(@"HKEY_CLASSES_ROOT\" + clsid);
				Console.WriteLine("registered " + clsid);
			}
			else if (args[0] == "/unregister")
			{
				TelmeZaImage.UnregisterClass(@"HKEY_CLASSES_ROOT\" + clsid);
				Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
				Console.WriteLine("unregistered " + clsid);
			}
			else
			{
				Form form = new Form();
				TelmeZaImage image = new TelmeZaImage();
				image.Dock = DockStyle.Fill;
				form.Controls.Add(image);
				image.Value = File.ReadAllBytes(args[0]);
				Application.Run(form);
			}
		}
	}
}
