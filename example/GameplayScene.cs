public static partial class Scenes
{
	static void BuildLoading() { }
	static void BuildGameplay() { }
}
