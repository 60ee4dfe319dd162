/*
 * Checks that TelmeZaImage decodes bytes assigned to Value into its first child PictureBox,
 * rejects strings, and adds then removes its Control key and CodeBase value under a throwaway
 * CLSID.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace VelroVio
{
	public class TelmeZaImageTests
	{
		[Fact]
		public void ValueShowsEncodedImage()
		{
			MemoryStream png = new MemoryStream();
			// Unequal sides, so a swapped width and height would fail the size check.
			new Bitmap(7, 5).Save(png, ImageFormat.Png);
			TelmeZaImage image = new TelmeZaImage();
			image.Value = png.ToArray();
			Image first = ((PictureBox)image.Controls[0]).Image;
			Assert.Equal(new Size(7, 5), first.Size);
			image.Value = png.ToArray();
			// The test expects the replaced image to be unusable, and its Size to throw, once
			// Value is assigned again.
			Assert.Throws<ArgumentException>(() => first.Size);
		}

		[Fact]
		public void ValueRejectsString()
		{
			Assert.Throws<NotSupportedException>(() => new TelmeZaImage().Value = "picture.png");
		}

		[Fact]
		public void RegisterThenUnregister()
		{
			string clsid = @"CLSID\{" + Guid.NewGuid() + "}";
			string key = @"HKEY_CLASSES_ROOT\" + clsid;
			// InprocServer32 is created first, as Program does, since RegisterClass writes
			// CodeBase beneath it.
			Registry.ClassesRoot.CreateSubKey(clsid + @"\InprocServer32").Close();
			try
			{
				TelmeZaImage.RegisterClass(key);
				Assert.NotNull(Registry.ClassesRoot.OpenSubKey(clsid + @"\Control"));
				Assert.Equal(typeof(TelmeZaImage).Assembly.CodeBase, Registry.GetValue(key + @"\InprocServer32", "CodeBase", null));
				TelmeZaImage.UnregisterClass(key);
				Assert.Null(Registry.ClassesRoot.OpenSubKey(clsid + @"\Control"));
				Assert.Null(Registry.GetValue(key + @"\InprocServer32", "CodeBase", null));
			}
			finally
			{
				Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
			}
			// Runs after the tree is deleted, so it must not throw when the key is missing.
			TelmeZaImage.UnregisterClass(key);
		}
	}
}
