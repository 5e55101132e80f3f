/*
 * Plays the next hug or kiss voice-over clip each time the level's count reaches its next
 * milestone.
 */
using UnityEngine;

public class LevelScoreManager : MonoBehaviour
{
	public AudioClip[] kissesTotalVO;
	public AudioClip[] hugsTotalVO;

	private int kissAudioCounter = 0;
	private int hugAudioCounter = 0;

	private int highestKissAudio = 10;
	private int highestHugAudio = 25;

	void Update()
	{
		// Clips play at 25, 50, 75, 100, 200, 300 and 400 hugs (seven clips) and at 10–50 kisses
		// by tens, then 100–300 by fifties (ten clips).
		if(GameController.singleton.levelScore.hugs >= highestHugAudio)
		{
			AudioManager.Singleton.Play(hugsTotalVO[hugAudioCounter]);
			hugAudioCounter ++;
		
			if(highestHugAudio < 100)
				highestHugAudio += 25;
			else
				highestHugAudio += 100;

			if(highestHugAudio >= 475)
				highestHugAudio = int.MaxValue;
		}

		if(GameController.singleton.levelScore.kisses >= highestKissAudio)
		{
			AudioManager.Singleton.Play(kissesTotalVO[kissAudioCounter]);
			kissAudioCounter ++;

			if(highestKissAudio < 50)
				highestKissAudio += 10;
			else
				highestKissAudio += 50;
			
			if(highestKissAudio >= 310)
				highestKissAudio = int.MaxValue;
		}
	}

}
