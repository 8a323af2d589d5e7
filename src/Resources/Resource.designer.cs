// The ids of the app's resources, as the Android build generates them from Resources/.
namespace Termodinamica1eraLey
{
	public partial class Resource
	{
		public partial class Id
		{
			public const int btnEnter = 0x7f080000;
			public const int btnAbout = 0x7f080001;
			public const int btnExit = 0x7f080002;
			public const int txtPressure = 0x7f080003;
			public const int txtTemperature = 0x7f080004;
			public const int txtQ = 0x7f080005;
			public const int txtW = 0x7f080006;
			public const int txtM = 0x7f080007;
			public const int txtH2 = 0x7f080008;
			public const int txtH1 = 0x7f080009;
			public const int txtV2 = 0x7f08000a;
			public const int txtV1 = 0x7f08000b;
			public const int txtZ2 = 0x7f08000c;
			public const int txtZ1 = 0x7f08000d;
			public const int txtSolution = 0x7f08000e;
			public const int btnSolve = 0x7f08000f;
		}

		public partial class Layout
		{
			public const int activity_main = 0x7f0b0000;
			public const int SystemActivity = 0x7f0b0001;
		}
	}
}
