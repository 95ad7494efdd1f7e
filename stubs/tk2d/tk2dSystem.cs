// Stand-in for 2D Toolkit's tk2dSystem: the asset platform, "1x" unless the host sets another.
public static class tk2dSystem {
	public static string CurrentPlatform = "1x";
}
