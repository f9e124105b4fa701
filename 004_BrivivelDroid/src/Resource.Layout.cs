namespace Brivivel.Droid
{
	public partial class Resource
	{
		// The layouts in Resources/layout that MainActivity hands to Forms.
		public partial class Layout
		{
			// aapt resource value: 0x7F0C0000
			public const int Tabbar = 2131492864;

			// aapt resource value: 0x7F0C0001
			public const int Toolbar = 2131492865;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}
		}
	}
}
