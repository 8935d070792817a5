/*
 * Static values shared across the program. The test, local-data and analytics flags are worked out
 * from BUILD_TYPE each time they are read. TestBuild is true for any build but FinalRelease.
 * Loading from documents happens only in InternalTest, and analytics are sent only in
 * FinalRelease.
 */
using UnityEngine;

namespace iSlash
{

	public static class Config
	{
		public enum BuildType { InternalTest, ExternalTest, FinalRelease}
		/// <summary>
		/// Changing this at runtime changes every flag derived from it, since they are computed on
		/// each read.
		/// </summary>
		public static BuildType BUILD_TYPE = BuildType.FinalRelease;

		public static bool TestBuild
		{
			
			get { return BUILD_TYPE != BuildType.FinalRelease;}
		}

		public static bool LOAD_DATA_FROM_DOCUMENTS
		{
			get { return BUILD_TYPE == BuildType.InternalTest;}
		}

		public static bool FORCE_TO_USE_LOCAL_GAME_DATA = false;
		public static bool TEST_ADS = false;
		/// <summary>
		/// True whatever the build type.
		/// </summary>
		public static bool ALL_LEVELS_IS_UNLOCKED { get { return true; } }

		public static bool SEND_ANALYTICS_DATA { get { return BUILD_TYPE == BuildType.FinalRelease; } }

		public static string appStoreId = "YOUR_APP_STORE_ID";
		public static string googlePlayId = "YOUR_GOOGLE_PLAY_ID";

		public static float uiContentMargin = 0.12f;

		public static float pixelToPointRatio = 0.01f; // pixel to point

		public static int maxScore = 9000;

		public static float decalDistanceFromShape = .0001f;

		public static int tweenIdGame = 100;
		
		public static string profilePictureCachePath = "Cache/ProfilePics/";
		public static int profilePictureExpireDays = 3; // How many days before the cached profile picture expires?	
		/// <summary>
		/// Read once when the class is first used, so later screen size changes do not update it.
		/// </summary>
		public static float dashlineThickness = Screen.width / 25f;

		#region paths

		public static string rawDataPath = "Assets/_RawData/";

		public static string gameSettingsFilename = "GameSettings";
		public static string levelDataFilename = "LevelData";
		#endregion

		#region layer names

		public static string layerNameUI = "UI";
		public static string layerName3D = "3D";
		public static string layerName3DFront = "3D Front";

		#endregion

		#region sorting layer names
		
		public static string sortingLayerNameBackground = "Background";
		public static string sortingLayerNameGUI = "GUI";
		public static string sortinglayerNameGameGUI = "Game GUI";
		
		#endregion

		public static int totalLevel = 310;
	}

}
