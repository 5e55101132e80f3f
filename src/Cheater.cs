/*
 * Watches typed text every frame while a level select screen exists. When the most recent
 * characters spell one of three phrases, it calls the matching unlock on that screen, and the
 * third phrase is only tracked in the editor.
 */
using UnityEngine;

public class Cheater : MonoBehaviour {
	
	private class CheatPhrase {
		public string phrase;
		private char[] phraseCharacters;
		public char[] characters;
		
		public CheatPhrase ( string phrase ) {
			this.phrase = phrase;
			phraseCharacters = this.phrase.ToCharArray();
			characters = new char[phrase.Length];
		}
		
		/// <summary>
		/// The window shifts left by one and the new character goes at the end, and the method
		/// returns true only when all slots equal the phrase. Until as many characters as the
		/// phrase length have been typed, the leading slots hold '\0', so nothing matches.
		/// </summary>
		public bool AddCharacterAndCheckForPhrase ( char character ) {
			for ( int i = 1; i < characters.Length; i++ ) {
				characters[i - 1] = characters[i];
			}
			characters[ characters.Length - 1 ] = character;
			
			bool yesthefuckingphraseexists = true;
			for ( int j = 0; j < characters.Length; j++) {
				if ( characters[j] != phraseCharacters[j] ) {
					yesthefuckingphraseexists = false;
					break;
				}
			}
			return yesthefuckingphraseexists;
		}
	}
	
	CheatPhrase unlockAllPhrase = new CheatPhrase("pitythemmyqueen");
	CheatPhrase unlockMePhrase = new CheatPhrase("pitymemyqueen");
	CheatPhrase unlockDLCPhrase = new CheatPhrase("lightemittingyogurt");
	
	void Awake () {
		
	}
	
	void Update () {
		
		if ( LevelSelectScreen.instance == null ) {
			return;
		}
		
		foreach ( char character in Input.inputString ) {
			
			if ( unlockAllPhrase.AddCharacterAndCheckForPhrase( character ) ) {
				LevelSelectScreen.instance.UnlockAllLevels();
			}
			
			if ( unlockMePhrase.AddCharacterAndCheckForPhrase( character ) ) {
				LevelSelectScreen.instance.UnlockSelectedLevel();
			}
			
			// if editor is running
			if ( Application.isEditor && unlockDLCPhrase.AddCharacterAndCheckForPhrase ( character ) ) {
				LevelSelectScreen.instance.UnlockSelectedDLCPack();
			}
		}

	}

}
