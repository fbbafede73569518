/*
 * Sound shortcuts for the game.
 */
public static class Sounds
{
	public static void StopAllMusic()
	{
		AudioController.StopMusic();
	}
}
