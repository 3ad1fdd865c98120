namespace EnipConfigurator.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EnipConfigurator.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string AccessDeniedLocal
		{
			get { return ResourceManager.GetString("AccessDeniedLocal", resourceCulture); }
		}

		internal static string AccessDeniedRemote
		{
			get { return ResourceManager.GetString("AccessDeniedRemote", resourceCulture); }
		}

		internal static System.Drawing.Bitmap BookOpen
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BookOpen", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletAdd
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletAdd", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletError
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletError", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletGo
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletGo", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletGoBack
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletGoBack", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletGreen
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletGreen", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletOrange
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletOrange", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletPlay
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletPlay", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap BulletRed
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BulletRed", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap Calculator
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Calculator", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap ChartOrganisation
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChartOrganisation", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap ChartOrganisationAdd
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChartOrganisationAdd", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap CircleGray
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CircleGray", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap CircleGreen
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CircleGreen", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap CircleRed
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CircleRed", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap Cross
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cross", resourceCulture))); }
		}

		internal static string DeviceAlreadyExists
		{
			get { return ResourceManager.GetString("DeviceAlreadyExists", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Disk
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Disk", resourceCulture))); }
		}

		internal static System.Drawing.Icon enip_blue_new
		{
			get { return ((System.Drawing.Icon)(ResourceManager.GetObject("enip_blue_new", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap Exclamation
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Exclamation", resourceCulture))); }
		}

		internal static string FileOpened
		{
			get { return ResourceManager.GetString("FileOpened", resourceCulture); }
		}

		internal static string FileOpenFailed
		{
			get { return ResourceManager.GetString("FileOpenFailed", resourceCulture); }
		}

		internal static string FileSaved
		{
			get { return ResourceManager.GetString("FileSaved", resourceCulture); }
		}

		internal static string FileSaveFailed
		{
			get { return ResourceManager.GetString("FileSaveFailed", resourceCulture); }
		}

		internal static System.Drawing.Bitmap FolderTable
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FolderTable", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap Help
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Help", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap Logo
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Logo", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap PageWhite
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PageWhite", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap Pencil
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Pencil", resourceCulture))); }
		}

		internal static string PortException
		{
			get { return ResourceManager.GetString("PortException", resourceCulture); }
		}

		internal static string PortUnauthorizedAccess
		{
			get { return ResourceManager.GetString("PortUnauthorizedAccess", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Server
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Server", resourceCulture))); }
		}

		internal static System.Drawing.Bitmap ServerAdd
		{
			get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ServerAdd", resourceCulture))); }
		}
	}
}
