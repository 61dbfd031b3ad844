using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace Net2Query.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		[DebuggerNonUserCode]
		public int Net2UserId
		{
			get
			{
				return (int)this["Net2UserId"];
			}
			set
			{
				this["Net2UserId"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("localhost")]
		[DebuggerNonUserCode]
		public string Net2Host
		{
			get
			{
				return (string)this["Net2Host"];
			}
			set
			{
				this["Net2Host"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("5")]
		[DebuggerNonUserCode]
		public int SelectedDB
		{
			get
			{
				return (int)this["SelectedDB"];
			}
			set
			{
				this["SelectedDB"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		public string CompactDBFile
		{
			get
			{
				return (string)this["CompactDBFile"];
			}
			set
			{
				this["CompactDBFile"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		public string CompactDBPassword
		{
			get
			{
				return (string)this["CompactDBPassword"];
			}
			set
			{
				this["CompactDBPassword"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("sdk_user")]
		[DebuggerNonUserCode]
		public string DBUserName
		{
			get
			{
				return (string)this["DBUserName"];
			}
			set
			{
				this["DBUserName"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("YOUR_DB_PASSWORD")]
		[DebuggerNonUserCode]
		public string DBPassword
		{
			get
			{
				return (string)this["DBPassword"];
			}
			set
			{
				this["DBPassword"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("Server=host_or_ip;Database=db_name;User Id=user_name;Password=password;")]
		[UserScopedSetting]
		public string DBConnectionString
		{
			get
			{
				return (string)this["DBConnectionString"];
			}
			set
			{
				this["DBConnectionString"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		public string Net2User
		{
			get
			{
				return (string)this["Net2User"];
			}
			set
			{
				this["Net2User"] = value;
			}
		}

		[DebuggerNonUserCode]
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool AllowSelfSignedCert
		{
			get
			{
				return (bool)this["AllowSelfSignedCert"];
			}
			set
			{
				this["AllowSelfSignedCert"] = value;
			}
		}

		public Settings()
		{
		}
	}
}
