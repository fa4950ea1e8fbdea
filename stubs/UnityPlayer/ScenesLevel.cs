public static partial class Scenes { static void BuildLevel(int location) { } }
