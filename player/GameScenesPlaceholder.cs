// Placeholder until player/GameScenes.cs lands (delete then).
public static class GameScenes { public static void Register() { } }
