using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ClassSqlite;
using ImageViewCls;
using MyAxViewClass;

namespace EvriVia
{
	/// <summary>
	/// The program's start: EvriVia.exe COMMAND ... opens one of its windows, with the patient
	/// and physician database EvriVia.db beside the program.
	/// </summary>
	public static class Program
	{
		private const string usage =
			"Usage: EvriVia.exe COMMAND ...\n" +
			"  addpatient | editpatient ID\n" +
			"  addphysician | editphysician ID\n" +
			"  footswitch\n" +
			"  video [SECONDS]\n" +
			"  reports HN NAME FOLDER\n" +
			"  capture PREFIX HN SECONDS [FOOTDEVICE]\n" +
			"  view FILE | view2 FILE";

		[STAThread]
		static void Main(string[] args)
		{
			Environment.ExitCode = Run(args);
		}

		/// <summary>
		/// Runs the command in args[0] and returns the exit code: 1, after the usage lines, when
		/// the command or its arguments are not known.
		/// </summary>
		public static int Run(string[] args)
		{
			CSqlite db = new CSqlite(Path.Combine(Application.StartupPath, "EvriVia.db"));
			try
			{
				switch (args.Length > 0 ? args[0] : "")
				{
					case "addpatient":
						return Dialog(new FormAddEditPatient(true, 0, db));
					case "editpatient":
						return Dialog(new FormAddEditPatient(false, Convert.ToInt32(args[1]), db));
					case "addphysician":
						return Dialog(new FormEditPhysician(true, 0, db));
					case "editphysician":
						return Dialog(new FormEditPhysician(false, Convert.ToInt32(args[1]), db));
					case "footswitch":
						using (FormEditFootStramp foot = new FormEditFootStramp())
						{
							if (foot.ShowDialog() == DialogResult.OK)
								Console.WriteLine(foot.EnableFootDevice + " " + foot.FootDeviceName);
						}
						return 0;
					case "video":
						using (FormEditVideo video = new FormEditVideo())
						{
							if (args.Length > 1)
								video.MaxRecordTime = Convert.ToInt32(args[1]);
							if (video.ShowDialog() == DialogResult.OK)
								Console.WriteLine(video.MaxRecordTime);
						}
						return 0;
					case "reports":
						return Dialog(new FormHisReportBrowser(args[1], args[2], args[3]));
					case "capture":
						Application.Run(Capture(args.Skip(1).ToArray()));
						return 0;
					case "view":
					case "view2":
						Application.Run(View(args[0] == "view", Image.FromFile(args[1])));
						return 0;
				}
			}
			catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException)
			{
			}
			Console.Error.WriteLine(usage);
			return 1;
		}

		// Disposed here, on the UI thread: Mono fails when the finalizer disposes a form.
		private static int Dialog(Form dialog)
		{
			using (dialog)
				dialog.ShowDialog();
			return 0;
		}

		/// <summary>
		/// The capture window for PREFIX HN SECONDS [FOOTDEVICE]: SECONDS is the record limit, and
		/// no licence key is given. A foot device name, even empty, turns the foot switch on. Snapshots are saved as
		/// PREFIX-yyMMdd-HHmmss.jpg, and the name of each recorded clip is printed.
		/// </summary>
		public static FormCapture Capture(string[] args)
		{
			string prefix = args[0];
			FormCapture capture = new FormCapture(prefix, TimeSpan.FromSeconds(Convert.ToInt32(args[2])), 0, args[1], args[1], false);
			if (args.Length > 3)
			{
				capture.EnableFootDevice = true;
				capture.FootDeviceName = args[3];
			}
			capture.OnGrabEvent += delegate(object sender, FormCapture.BitmapEventArgs e)
			{
				e.Bitmap.Save(prefix + "-" + DateTime.Now.ToString("yyMMdd-HHmmss") + ".jpg", ImageFormat.Jpeg);
			};
			capture.OnFinishClipRecEvent += delegate(object sender, FormCapture.ClipFileEventArges e)
			{
				Console.WriteLine(e.ClipName);
			};
			return capture;
		}

		/// <summary>
		/// A window filled by ImageControl3 (or ImageControl2), showing the picture once it is laid out.
		/// </summary>
		public static Form View(bool imageControl3, Image picture)
		{
			Form form = new Form();
			form.ClientSize = new Size(800, 640);
			UserControl viewer = imageControl3 ? (UserControl)new ImageControl3() : new ImageControl2();
			viewer.Dock = DockStyle.Fill;
			form.Controls.Add(viewer);
			form.Shown += delegate
			{
				if (imageControl3)
					((ImageControl3)viewer).Image = picture;
				else
					((ImageControl2)viewer).Image = picture;
			};
			return form;
		}
	}
}
