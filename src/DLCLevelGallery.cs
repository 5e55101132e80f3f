/*
 * Builds and runs a side-scrolling gallery of downloadable level-pack cards, each holding a small
 * grid of level buttons. Pack data is parsed once from a text asset into a static dictionary. Init
 * then creates one card per pack, places its buttons in a three-row grid, unlocks cards the player
 * owns, moves unlocked cards to the front and lays the cards out along x. Exactly one thing is
 * selected at a time, either a level button or a card. Selection persists in PlayerPrefs under a
 * shared key plus a flag saying which kind it was. A polling coroutine and a purchase callback
 * unlock cards later and reselect them.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public class DLCLevelGallery : LevelGallery
{
	/// <summary>
	/// Rows per card column; buttons fill a column top to bottom, then move to the next column.
	/// </summary>
	protected const int numRows = 3;

	/// <summary>
	/// Uniform scale applied to cards on iOS and Android; it is also applied to the card width used
	/// for spacing so mobile cards stay evenly spaced.
	/// </summary>
	private const float dlcCardiPhoneScale = .8f;

	public GameObject galleryBackgroundPrefab;
	private GameObject galleryBackground;
	
	/// <summary>
	/// Static, so it is filled only by the first Init that finds it null and is then shared by
	/// every gallery instance.
	/// </summary>
	public static Dictionary<string, DLCLevelPack> dlcLevelPackDictionary;
	public GameObject dlcLevelPackCardPrefab;
	public GameObject dlcLevelButtonPrefab;
	
	[NonSerializedAttribute]
	public List<DLCLevelPackCard> dlcCards;
	[NonSerializedAttribute]
	public DLCLevelPackCard selectedDLCLevelPackCard;

	public float dlcCardMargin;
	public const string dlcLevelPackCardTexturesPath = "DLC Pack Card Textures/";
	
	public AudioClip cashRegisterClip;

	private const string dlcBoughtiOSPrefix = "dlcBought_";
	
	/// <summary>
	/// Counts cards already made oversized while DetermineCardOffset runs in list order; it shifts
	/// every later card right.
	/// </summary>
	private int numOversizedCards;

	protected override void Awake()
	{
		base.Awake();
		defaultLevelSelection = "TEMP_mustupdate";
		previouslySelectedLevelButtonPrefKey = PrefKeys.previouslySelectedDLCLevelButton;

		// Check if user owns DLCs
		if ( Utilities.platform == Platform.Standalone )
			StartCoroutine( CheckDLCOwnershipStatus() );
		else if ( Utilities.IsiOS )
		{
		}
	}

	public override void Init()
	{
		// Guards everything below; a second call would duplicate cards and buttons.
		if ( initialized )
			return;
		
		initialized = true;
		
		// Get dlcCard width and add it to the margin then adjust for iPhone scaling
		float dlcCardSize = dlcLevelPackCardPrefab.GetComponent<DLCLevelPackCard>().backgroundRenderer.bounds.size.x;
		if ( Utilities.IsiOS || Utilities.IsAndroid )
			dlcCardSize *= dlcCardiPhoneScale;
		float dlcCardDistance = dlcCardSize + dlcCardMargin;

		if ( GameObject.Find( "dlcGalleryBG" ) == null )
			galleryBackground = Instantiate( galleryBackgroundPrefab, galleryBackgroundPrefab.transform.position, Quaternion.identity ) as GameObject;
		cameraXPos = transform.position.x ;
		
		levelButtons = new List<LevelButton>( 40 );

		if ( dlcLevelPackDictionary == null )
			LoadDLCLevelPackData( Options.demoBuild ? galleryButtonsDemoTextAsset : galleryButtonsTextAsset );

		if ( Utilities.IsiOS )
		{
			string productIdentifiersString = string.Empty;
			
			DLCLevelPack[] dlcLevelPacks = new DLCLevelPack[dlcLevelPackDictionary.Count];
			dlcLevelPackDictionary.Values.CopyTo( dlcLevelPacks, 0 );
			for ( int i = 0; i < dlcLevelPacks.Length; i++ )
			{
				DLCLevelPack dlcLevelPack = dlcLevelPacks[i];
				productIdentifiersString += dlcLevelPack.iOSProductIdentifier;
				if ( i != dlcLevelPacks.Length - 1 )
					productIdentifiersString += ',';
			}
		}
		
		dlcCards = new List<DLCLevelPackCard>();
		foreach ( DLCLevelPack dlcLevelPack in dlcLevelPackDictionary.Values )
		{
			// Create DLC card
			GameObject tempDLCCardGO = Instantiate( dlcLevelPackCardPrefab, t.position, Quaternion.identity ) as GameObject;
			Transform tempDLCCardT = tempDLCCardGO.transform;
			tempDLCCardT.parent = t;
			DLCLevelPackCard tempDLCCard = tempDLCCardGO.GetComponent<DLCLevelPackCard>();
			if ( dlcCards.Contains( tempDLCCard ) )
				Debug.Log( "DLC Cards list already contains the dlc card for " + dlcLevelPack.name );
			else
				dlcCards.Add( tempDLCCard );
			tempDLCCard.packData = dlcLevelPack;
			
			// Set foreground and background textures
			Texture2D tempTexture = Resources.Load( dlcLevelPackCardTexturesPath + dlcLevelPack.textureName, typeof( Texture2D ) ) as Texture2D;
			tempDLCCard.foregroundRenderer.material.mainTexture = tempTexture;
			tempDLCCard.backgroundRenderer.material.mainTexture = tempTexture;

			// Create the level buttons
			tempDLCCard.levelButtons = new List<DLCLevelButton>();
			// Grid indices advance only for buttons actually created, while the world position
			// below comes from buttonsPlaces at the raw list index i.
			int currRowIdx = 0, currColIdx = 0;
			for ( int i = 0; i < dlcLevelPack.levels.Count; i++ )
			{
				// Get the current level
				string currLevel = dlcLevelPack.levels[i];
				if ( currLevel == null || currLevel == string.Empty )
					continue;

				// Check if it's too many levels for our level pack card
				if ( i < 0 || i >= tempDLCCard.buttonsPlaces.Length )
				{
					Debug.LogError( "There isn't enough space to put this level on the " + dlcLevelPack.name + " DLC card!" );
					continue;
				}
				
				// Create level button and setup data
				GameObject levelButtonGO = Instantiate( dlcLevelButtonPrefab,
				                                        tempDLCCard.buttonsPlaces[i].position,
				                                        Quaternion.identity ) as GameObject;
				DLCLevelButton levelButton = levelButtonGO.GetComponent<DLCLevelButton>();
				levelButton.t.parent = tempDLCCard.t;
				// Recorded after parenting, so it is relative to the card.
				levelButton.initialLocalPosition = levelButton.t.localPosition;
				
				// A level name missing from the level data dictionary gets its just-made button
				// destroyed, and the row and column are left unadvanced.
				if ( levelButtonDataDictionary.ContainsKey( currLevel ) )
					levelButton.Data = levelButtonDataDictionary[currLevel];
				else
				{
					Debug.Log( "Level not contained in dictionary: " + currLevel );
					Destroy( levelButtonGO );
					continue;
				}
				
				// Strips ':' and '?' from the level's display name to form the texture resource
				// name.
				string tempLevelName = Regex.Replace( levelButton.Data.name, "[:?]", string.Empty );
				
				levelButton.SetTextureMap( Resources.Load( levelButtonTexturesPath + tempLevelName, typeof( Texture2D ) ) as Texture2D );
				
				levelButton.indices = new Int2( currColIdx, currRowIdx );
				
				levelButtons.Add( levelButton );
				tempDLCCard.levelButtons.Add( levelButton );
				levelButton.dlcCard = tempDLCCard;
				
				// Row first, then column: the first six levels get (col,row)
				// (0,0),(0,1),(0,2),(1,0),(1,1),(1,2).
				currRowIdx++;
				if ( currRowIdx >= numRows )
				{
					currRowIdx = 0;
					currColIdx++;
				}
				RefreshLevelButtonEnvMapAndTooltip( levelButton );
			}
			
			// See if the card is unlocked
			if ( Utilities.platform == Platform.Standalone )
			{
				// Steam ownership is checked by the pack's AppID. Convert.ToUInt32 throws on a
				// negative value.
				if ( SteamLinkHook.Instance.IsSubscribedToDLC( Convert.ToUInt32( dlcLevelPack.appID ) ) )
				{
					tempDLCCard.Unlock();
				}
			}
			else if ( Utilities.IsiOS )
			{
				// iOS ownership comes only from the flag that PurchaseSuccessfulDelegate stores
				// under this prefix plus the product identifier.
				if ( PlayerPrefs.GetInt( dlcBoughtiOSPrefix + tempDLCCard.packData.iOSProductIdentifier, 0 ) == 1 )
					tempDLCCard.Unlock();
			}
			
			// If this is an iOS or Android platform, scale down the dlc cards
			if ( Utilities.IsiOS || Utilities.IsAndroid )
			{
				tempDLCCard.t.localScale = Vector3.one * dlcCardiPhoneScale;
				// Stored so the card's Selected setter and pulse animation work from the mobile
				// scale rather than the prefab scale.
				tempDLCCard.initialLocalScale = tempDLCCard.t.localScale;
			}
		}

		// Reorder the list so we have unlocked cards first
		DLCLevelPackCard stopCard = null;
		// Walks backward and moves each unlocked card to the front. The first one moved becomes
		// stopCard, and meeting it again means every unlocked card has been moved. Trace with
		// [L0,U1,L2,U3]: U3 goes first, giving [U3,L0,U1,L2]; U1 goes next, giving [U1,U3,L0,L2];
		// then U3 stops the loop. Unlocked cards keep their relative order.
		for ( int i = dlcCards.Count - 1; i >= 0; --i )
		{
			DLCLevelPackCard dlcLevelPackCard = dlcCards[i];
			if ( !dlcLevelPackCard.locked )
			{
				if ( stopCard == dlcLevelPackCard )
					break;
				
				if ( stopCard == null )
					stopCard = dlcLevelPackCard;
				
				dlcCards.RemoveAt( i );
				dlcCards.Insert( 0, dlcLevelPackCard );
				++i; // the card that was before it now stands at i
			}
		}
		
		// Cards are laid out after reordering, so unlocked ones end up leftmost. Each card's
		// offset is added to its spawn position at the gallery origin.
		for ( int i = 0; i < dlcCards.Count; i++ )
		{
			Transform t = dlcCards[i].t;
			Vector3 newPos = t.position + DetermineCardOffset( i, dlcCardDistance, dlcCards[i] );
			t.position = newPos;

			// UpdateLevelButtons rebuilds each card's position from initialPosition every call, so
			// this base must be set here.
			dlcCards[i].initialPosition = newPos;
		}
		
		// Needs at least one card; an empty list makes CalculateGalleryEdges index out of range.
		CalculateGalleryEdges();

		// One key holds either a pack name or a level name; the flag read next says which, and
		// both are written by the two Select methods.
		string selectedLevelButtonName = PlayerPrefs.GetString( previouslySelectedLevelButtonPrefKey, defaultLevelSelection );
		bool previousSelectionIsDLCPack = PlayerPrefs.GetInt( PrefKeys.previouslySelectedDLCLevelButtonWasDLCPack, 0 ) == 1;
		bool selected = false;
		
		if ( previousSelectionIsDLCPack )
		{
			// Need to find DLC Pack card with that name
			DLCLevelPackCard dlcCard = null;
			foreach ( DLCLevelPackCard card in dlcCards )
			{
				if ( card.packData.name == selectedLevelButtonName )
				{
					dlcCard = card;
					break;
				}
			}
			// If we found the card attempt to select it
			if ( dlcCard != null )
				selected = SelectDLCLevelPackCard( dlcCard );
		}
		else
		{
			// Select previously selected level button
			if ( levelButtonDataDictionary.ContainsKey( selectedLevelButtonName ) && levelButtonDataDictionary[selectedLevelButtonName].button != null )
				selected = SelectLevelButton( levelButtonDataDictionary[selectedLevelButtonName].button );
		}
		// Falls back to the first card, which after the reorder is an unlocked one if any exist.
		if ( !selected )
		{
			// Select first DLC card
			if ( dlcCards.Count > 0 )
				SelectDLCLevelPackCard( dlcCards[0] );
			else
				Debug.LogError( "Neither previous selection nor first DLC card could be selected! Why!?" );
		}
	}
	
	/// <summary>
	/// Gives the x offset for card idx as idx times the card distance, plus 3.8 for each oversized
	/// card before it. The card is marked oversized after its own offset is taken. For example,
	/// with distance 12, card 0 holding 9 levels gets 0 and raises the count to 1, and card 1 gets
	/// 12 + 3.8 = 15.8. Must be called in list order exactly once per card.
	/// </summary>
	private Vector3 DetermineCardOffset( int idx, float dlcCardDistance, DLCLevelPackCard card )
	{
		float oversizedCardMultiplier = 3.8f;
		
		Vector3 tempVec = Vector3.right * ( dlcCardDistance * idx + numOversizedCards * oversizedCardMultiplier );
		
		// Packs with more than six levels, i.e. more than two three-row columns, get a
		// three-column card.
		if ( card.packData.levels.Count > 6 )
		{
			card.SetOversized( 3 );
			numOversizedCards++;
		}
		
		return tempVec;
	}
	
	/// <summary>
	/// The edges are the x of the first and last card in list order, which is also their
	/// left-to-right order after layout.
	/// </summary>
	protected override void CalculateGalleryEdges()
	{
		leftEdgeXPos = dlcCards[0].t.position.x;
		rightEdgeXPos = dlcCards[dlcCards.Count - 1].t.position.x;
	}
	
	/// <summary>
	/// Creates and populates the dictionary of DLC level pack data.
	/// </summary>
	private static void LoadDLCLevelPackData( TextAsset dlcLevelPackTextAsset )
	{
		// Any previously loaded packs are discarded, since a new dictionary replaces the old one.
		dlcLevelPackDictionary = new Dictionary<string, DLCLevelPack>( 6 );
		StringReader reader = new StringReader( dlcLevelPackTextAsset.text );
		string line = string.Empty;
		// Only lines containing the root start node trigger parsing. The DLCLevelPack constructor
		// then consumes lines from the same reader through the matching end node, so the scan
		// resumes after that pack.
		while ( ( line = reader.ReadLine() ) != null )
		{
			// While the line isn't the end of the button data
			if ( line.Contains( VerySimpleXml.StartNode( DLCLevelPack.rootNode ) ) )
			{
				// Packs our data into the next DLCLevelPack instance
				DLCLevelPack tempPack = new DLCLevelPack( reader );
				// Add the data to the dictionary
				if ( dlcLevelPackDictionary.ContainsKey( tempPack.name ) )
					Debug.Log( "DLC Level Pack Dictionary already contains " + tempPack.name );
				else
					dlcLevelPackDictionary.Add( tempPack.name, tempPack );
			}
		}
		reader.Close();
	}

	public override bool SelectLevelButton( LevelButton levelButton )
	{
		// Reselecting the same button returns false without changes. Passing null while no button
		// is selected instead clears any selected card, which is how callers force a clean slate
		// before reselecting a card.
		if ( selectedLevelButton == levelButton )
		{
			if ( levelButton == null && selectedDLCLevelPackCard != null )
			{
				selectedDLCLevelPackCard.Selected = false;
				selectedDLCLevelPackCard = null;
			}
			return false;
		}

		if ( levelButton != null && !( levelButton is DLCLevelButton ) )
		{
			Debug.LogError( "DLC Level Gallery received a non DLCLevelButton" + levelButton.Data.name + " in SelectLevelButton. This shouldn't happen!" );
			return false;
		}
		
		if ( selectedLevelButton != null )
			selectedLevelButton.Selected = false;
		
		if ( levelButton is DLCLevelButton )
		{
			DLCLevelButton dlcLevelButton = levelButton as DLCLevelButton;
			
			// On Steam, ownership is rechecked at selection time, so a pack bought while the game
			// runs unlocks as soon as one of its buttons is picked.
			if ( Utilities.platform == Platform.Standalone && SteamLinkHook.Instance.IsSubscribedToDLC( Convert.ToUInt32( dlcLevelButton.dlcCard.packData.appID ) ) )
				dlcLevelButton.dlcCard.Unlock();

			// A button on a locked card selects its card instead, so the play button and HUD show
			// the pack rather than the level.
			if ( dlcLevelButton.dlcCard.locked )
				return SelectDLCLevelPackCard( dlcLevelButton.dlcCard );
		}
		
		// Seems only DLC level pack cards or the other type get unselected so unselect any DLC level pack card selected
		if ( selectedDLCLevelPackCard != null )
		{
			selectedDLCLevelPackCard.Selected = false;
			selectedDLCLevelPackCard = null;
		}

		selectedLevelButton = levelButton;
		if ( selectedLevelButton != null )
		{
			selectedLevelButton.Selected = true;
			// Sets the camera target beside the button and zeroes camera velocity so coasting
			// movement doesn't carry it past.
			cameraXPos = selectedLevelButton.t.position.x + LevelSelectScreen.instance.levelSelectCamera.ButtonSelectedOffset;
			LevelSelectScreen.instance.levelSelectCamera.velocity = 0f;
		}
		
		playButton.LevelButtonSelected( selectedLevelButton );

		// All we really want to do here is show the correct texture on the canyon below selectedLevelButton
		// The rest of the canyon's already selected
		levelSelectHUD.ShowLevelData( selectedLevelButton );
		
		// Set the preference that we last had our mouse over a level button rather than a DLC pack card
		if ( selectedLevelButton != null )
		{
			PlayerPrefs.SetString( previouslySelectedLevelButtonPrefKey, selectedLevelButton.Data.name );
			PlayerPrefs.SetInt( PrefKeys.previouslySelectedDLCLevelButtonWasDLCPack, 0 );
		}

		// The glow plane is reparented under the button, with a small z offset and the stored
		// scale, so it follows the button as cards move.
		selectedGlowPlane.gameObject.active = selectedLevelButton != null;
		if ( selectedLevelButton != null )
		{
			selectedGlowPlane.parent = selectedLevelButton.t;
			selectedGlowPlane.localPosition = new Vector3( 0f, 0f, 0.001f );
			selectedGlowPlane.localRotation = Quaternion.identity;
			selectedGlowPlane.localScale = selectedGlowPlaneInitialLocalScale;
		}
		
		return true;
	}
	
	public bool SelectDLCLevelPackCard( DLCLevelPackCard dlcCard )
	{
		// Returns false without side effects when the card is already selected; callers wanting a
		// refresh clear it first via SelectLevelButton(null).
		if ( selectedDLCLevelPackCard == dlcCard )
			return false;

		// Seems only level buttons or the other type get unselected so unselect any level button selected
		if ( selectedLevelButton != null )
		{
			selectedLevelButton.Selected = false;
			selectedLevelButton = null;
		}

		if ( selectedDLCLevelPackCard != null )
			selectedDLCLevelPackCard.Selected = false;
		
		selectedDLCLevelPackCard = dlcCard;
		
		if ( selectedDLCLevelPackCard != null )
		{
			selectedDLCLevelPackCard.Selected = true;
			cameraXPos = selectedDLCLevelPackCard.t.position.x + LevelSelectScreen.instance.levelSelectCamera.ButtonSelectedOffset;
			LevelSelectScreen.instance.levelSelectCamera.velocity = 0f;
			
			if ( Utilities.platform == Platform.Standalone && SteamLinkHook.Instance.IsSubscribedToDLC( Convert.ToUInt32( selectedDLCLevelPackCard.packData.appID ) ) )
				selectedDLCLevelPackCard.Unlock();
		}
		
		playButton.DLCLevelPackCardSelected( selectedDLCLevelPackCard );

		levelSelectHUD.ShowDLCLevelPackData( selectedDLCLevelPackCard );
		
		// Set the preference that we last had our mouse over a DLC pack card rather than a level button
		if ( selectedDLCLevelPackCard != null )
		{
			PlayerPrefs.SetString( previouslySelectedLevelButtonPrefKey, selectedDLCLevelPackCard.packData.name );
			PlayerPrefs.SetInt( PrefKeys.previouslySelectedDLCLevelButtonWasDLCPack, 1 );
		}

		// The glow plane is used for level buttons only; a selected card shows its own wobble from
		// DLCLevelPackCard.Update instead.
		selectedGlowPlane.gameObject.active = false;
		
		return true;
	}

	public override void RefreshSelection()
	{
		// Deselecting through SelectLevelButton(null) and then reselecting the same card pushes
		// the card again to the play button and HUD, which SelectDLCLevelPackCard would skip if
		// the card were still selected.
		if ( selectedDLCLevelPackCard != null )
		{
			DLCLevelPackCard theSelectedCard = selectedDLCLevelPackCard;
			SelectLevelButton( null );
			SelectDLCLevelPackCard( theSelectedCard );
			return;
		}
		base.RefreshSelection();
	}
	
	public override bool MoveSelectionUp()
	{
		if ( SelectedLevelButton != null )
		{
			// Find new button if any
			LevelButton newLevelButton = UpAdjacentButton( SelectedLevelButton );
			if ( newLevelButton != null )
				return SelectLevelButton( newLevelButton );
						
			// Only if we're on the dlc card level row should we select the card
			if ( SelectedLevelButton.indices.y == 0 )
				return SelectDLCLevelPackCard( ( SelectedLevelButton as DLCLevelButton ).dlcCard );
			return false;
		}
		return false;
	}

	public override bool MoveSelectionDown()
	{
		if ( SelectedLevelButton != null )
		{
			// Find new button if any
			LevelButton newLevelButton = DownAdjacentButton( SelectedLevelButton );
			if ( newLevelButton != null )
				return SelectLevelButton( newLevelButton );
			return false;
		}
		// With no button selected, a card is assumed selected and down enters its first created
		// button. This needs a selected card with at least one button.
		return SelectLevelButton( selectedDLCLevelPackCard.levelButtons[0] );
	}
	
	public override bool MoveSelectionLeft()
	{
		if ( SelectedLevelButton != null )
		{
			// Find new button if any
			LevelButton newLevelButton = LeftAdjacentButton( SelectedLevelButton );
			if ( newLevelButton != null )
				return SelectLevelButton( newLevelButton );
			return false;
		}

		// With a card selected, left and right step through dlcCards in list order; at either end
		// the index falls outside the range and nothing changes.
		int newIndex = dlcCards.IndexOf( selectedDLCLevelPackCard ) - 1;
		if ( newIndex >= 0 && newIndex < dlcCards.Count )
			return SelectDLCLevelPackCard( dlcCards[newIndex] );
		return false;
	}
	
	public override bool MoveSelectionRight()
	{
		if ( SelectedLevelButton != null )
		{
			// Find new button if any
			LevelButton newLevelButton = RightAdjacentButton( SelectedLevelButton );
			if ( newLevelButton != null )
				return SelectLevelButton( newLevelButton );
			return false;
		}
		
		int newIndex = dlcCards.IndexOf( selectedDLCLevelPackCard ) + 1;
		if ( newIndex >= 0 && newIndex < dlcCards.Count )
			return SelectDLCLevelPackCard( dlcCards[newIndex] );
		return false;
	}

	public override LevelButton LeftAdjacentButton( LevelButton levelButton )
	{
		if ( levelButton == null )
			return null;
		
		// Find the button to the left of this one, if it's null return null
		Int2 index = new Int2( levelButton.indices.x - 1, levelButton.indices.y );
		// Neighbour lookups search only the button's own card, so movement never crosses to
		// another card's grid; a missing grid cell yields null.
		return GetButtonInDLCCardWithIndex( ( levelButton as DLCLevelButton ).dlcCard, index );
	}
	
	public override LevelButton RightAdjacentButton( LevelButton levelButton )
	{
		if ( levelButton == null )
			return null;
		
		// Find the button to the right of this one, if it's null return null
		Int2 index = new Int2( levelButton.indices.x + 1, levelButton.indices.y );
		return GetButtonInDLCCardWithIndex( ( levelButton as DLCLevelButton ).dlcCard, index );
	}

	public override LevelButton UpAdjacentButton( LevelButton levelButton )
	{
		if ( levelButton == null )
			return null;
		
		// Find the button above this one, if it's null return null
		Int2 index = new Int2( levelButton.indices.x, levelButton.indices.y - 1 );
		return GetButtonInDLCCardWithIndex( ( levelButton as DLCLevelButton ).dlcCard, index );
	}
	
	public override LevelButton DownAdjacentButton( LevelButton levelButton )
	{
		if ( levelButton == null )
			return null;
		
		// Find the button below this one, if it's null return null
		Int2 index = new Int2( levelButton.indices.x, levelButton.indices.y + 1 );
		return GetButtonInDLCCardWithIndex( ( levelButton as DLCLevelButton ).dlcCard, index );
	}
	
	/// <summary>
	/// Linear search by (col,row); card grids hold only a handful of buttons.
	/// </summary>
	private LevelButton GetButtonInDLCCardWithIndex( DLCLevelPackCard dlcCard, Int2 index )
	{
		foreach ( LevelButton levelButton in dlcCard.levelButtons )
		{
			if ( levelButton.indices.Equals( index ) )
				return levelButton;
		}
		return null;
	}

	/// <summary>
	/// Polls Steam ownership while this gallery is the one shown on the level select screen,
	/// waiting 0.1 s between passes and between checks of locked cards. A newly owned card is
	/// unlocked, announced with the cash register sound and selected. The loop never exits and
	/// lives as long as this component's coroutines.
	/// </summary>
	private IEnumerator CheckDLCOwnershipStatus()
	{
		while ( true )
		{
			yield return new WaitForSeconds( .1f );
			
			if ( GUIController.Instance.currentScreen != LevelSelectScreen.instance )
				continue;
			
			if ( LevelSelectScreen.instance == null )
				continue;
			
			if ( LevelSelectScreen.instance.currentLevelGallery != this )
				continue;
			
			if ( dlcCards == null || dlcCards.Count == 0 )
				continue;
			
			for (int i = 0 ; i < dlcCards.Count ; i++)
			{
				DLCLevelPackCard dlcCard = dlcCards[i];
				if ( !dlcCard.locked )
					continue;
				
				bool isSubscribed = SteamLinkHook.Instance.IsSubscribedToDLC( Convert.ToUInt32( dlcCard.packData.appID ) );
				if ( isSubscribed )
				{
					dlcCard.Unlock();
					
					AudioManager.Singleton.Play( cashRegisterClip );
					
					// The null selection clears both the button and the card, so the following
					// card selection always runs fully, even if this card was already selected.
					SelectLevelButton( null );
					SelectDLCLevelPackCard( dlcCard );
				}
				
				yield return new WaitForSeconds( 0.1f );
			}
		}
	}
	
	public void PurchaseSuccessfulDelegate( string productIdentifier, string receipt, int quantity )
	{
		// Looks the card up by iOS product identifier. The PlayerPrefs flag written below is what
		// Init reads to unlock the card on later launches.
		DLCLevelPackCard pack = dlcCards.Find( x => x.packData.iOSProductIdentifier == productIdentifier );
		if ( pack != null )
		{
			if ( pack.locked )
			{
				PlayerPrefs.SetInt( dlcBoughtiOSPrefix + pack.packData.iOSProductIdentifier, 1 );
				
				pack.Unlock();
				
				AudioManager.Singleton.Play( cashRegisterClip );
				
				SelectLevelButton( null );
				SelectDLCLevelPackCard( pack );
			}
			else
				Debug.Log( "We received a product purchased event with productIdentifier: " + productIdentifier + " but the DLC Pack is already unlocked." );
		}
		else
			Debug.LogError( "We received a product purchased event with productIdentifier: " + productIdentifier + " but a DLC Pack with that identifier doesn't exist!" );
	}

	public void UnlockSelectedDLCPackViaCheat()
	{
		if ( selectedDLCLevelPackCard != null )
			selectedDLCLevelPackCard.Unlock();
	}
	
	public override void Enter()
	{
		base.Enter();
		SetupMusic( true );
		EnableParticleEffects( true );
		// The look-up camera animation plays only when the stored last gallery is not this one.
		if ( PlayerPrefs.GetString( PrefKeys.previouslySelectedLevelGallery ) != LevelSelectScreen.instance.dlcLevelGallery.galleryName )
			LookUpAnimation();
		if ( Utilities.IsiOS || Utilities.IsAndroid )
			LevelSelectHUD.instance.ToggleRestoreTransactionsButton( true );
	}

	public override void Exit()
	{
		base.Exit();
		SetupMusic( false );
		EnableParticleEffects( false );
		// Stops any running camera tween and keeps only the yaw, so a look-up animation cut short
		// on exit doesn't leave the camera pitched.
		iTween.Stop( levelSelectCamera.gameObject );
		levelSelectCamera.transform.localRotation = Quaternion.Euler( 0, levelSelectCamera.transform.localRotation.eulerAngles.y, 0 );
		if ( Utilities.IsiOS || Utilities.IsAndroid )
			LevelSelectHUD.instance.ToggleRestoreTransactionsButton( false );
	}
	
	protected override void AlignToCamera()
	{
		// Uses the selected button if there is one, otherwise the selected card, so a card must be
		// selected whenever no button is.
		Transform t = SelectedLevelButton != null ? SelectedLevelButton.t : selectedDLCLevelPackCard.t;
		// Shifts the whole gallery along x so the selected item plus ButtonSelectedOffset lands on
		// the camera's x. Card initialPositions move by the same amount, because
		// UpdateLevelButtons rebuilds positions from them.
		Vector3 offset = Vector3.right * ( levelSelectCamera.t.position.x - ( t.position.x + levelSelectCamera.ButtonSelectedOffset ) );
		
		this.t.position += offset;
		
		if ( dlcCards != null )
			foreach ( DLCLevelPackCard card in dlcCards )
				card.initialPosition += offset;
		
		CalculateGalleryEdges();
	}
	
	public override void UpdateLevelButtons()
	{
		for ( int i = 0; i < dlcCards.Count; i++ )
		{
			DLCLevelPackCard card = dlcCards[i];
			
			// Distance is measured in viewport extents, and cards are pushed back in z on a
			// parabola: at d = 2 the push is 4/(4*parabolaDepthDivider) = 1/parabolaDepthDivider.
			float distFromCamera = ( card.t.position.x - levelSelectCamera.t.position.x ) / levelSelectCamera.viewportExtent;
			Vector3 newPos = card.initialPosition;
			newPos.z += distFromCamera * distFromCamera / ( 4 * parabolaDepthDivider );
			
			card.t.position = newPos;
		}
	}
	
	private void LookUpAnimation()
	{
		// Captures the current rotation so the second tween returns to it.
		Vector3 endAngles = levelSelectCamera.transform.rotation.eulerAngles;
		
		// Tilts to (-15,5,0) over 0.9 s, then the second tween rotates back to the starting angles
		// over 3 s after a 0.3 s delay.
		iTween.RotateTo( levelSelectCamera.gameObject, iTween.Hash(
            "rotation", new Vector3( -15f, 5f, 0 ),
			"time", .9f,
			"transition", "easeOutCubic"
			));

		iTween.RotateTo( levelSelectCamera.gameObject, iTween.Hash(
            "rotation", endAngles,
			"time", 3f,
			"transition", "easeInCubic",
			"delay", .3f
			));
	}
	
	private void SetupMusic( bool enter )
	{
		if ( enter )
			MenuAudio.instance.SwitchToDLCMusic();
		else
			MenuAudio.instance.SwitchToNormalLSMusic();
		
		AudioManager.Singleton.Play( wooshSound );
	}
	
	private void EnableParticleEffects( bool enable )
	{
		// Turns emission on or off for every particle emitter under the gallery background, so
		// effects run only while the gallery is entered.
		ParticleEmitter[] particleEmitters = galleryBackground.GetComponentsInChildren<ParticleEmitter>();
		foreach ( ParticleEmitter pe in particleEmitters )
			pe.emit = enable;
	}
}

/// <summary>
/// One pack's data, parsed from and written back to the simple line-based XML layout, one node per
/// line.
/// </summary>
public class DLCLevelPack
{
	public const string rootNode = "DLCLevelPack";
	private const string nameNode = "Name";
	private const string descriptionNode = "Description";
	private const string appIDNode = "AppID";
	private const string iOSProductIdentifierNode = "iOSProductIdentifier";
	private const string textureNode = "Texture";
	private const string levelNode = "Level";

	public string name;
	public string description;
	public int appID;
	public string iOSProductIdentifier;
	public string textureName;
	public List<string> levels;

	/// <summary>
	/// Reads lines until one contains the root end node. Each line is tested against every field
	/// node, and a later line for the same node overwrites the earlier value. The end node must be
	/// present, since running out of text makes ReadLine return null. AppID goes through int.Parse,
	/// which throws on non-numeric text. levels stays null if the pack has no Level nodes.
	/// </summary>
	public DLCLevelPack( TextReader reader )
	{
		// Get first line so we don't skip it
		string line = string.Empty;
		while ( !( line = reader.ReadLine() ).Contains( VerySimpleXml.EndNode( rootNode ) ) )
		{
			// Setup Name
			if ( line.Contains( VerySimpleXml.StartNode( nameNode ) ) )
				name = VerySimpleXml.NodeValue( line, nameNode ).Replace( "\\n", "\n" );

			// Setup Description
			if ( line.Contains( VerySimpleXml.StartNode( descriptionNode ) ) )
				description = VerySimpleXml.NodeValue( line, descriptionNode );

			// Setup AppID
			if ( line.Contains( VerySimpleXml.StartNode( appIDNode ) ) )
				appID = int.Parse( VerySimpleXml.NodeValue( line, appIDNode ) );
			
			 // Setup iOSProductIdentifier
			if ( line.Contains( VerySimpleXml.StartNode( iOSProductIdentifierNode ) ) )
				iOSProductIdentifier = VerySimpleXml.NodeValue( line, iOSProductIdentifierNode );

			// Setup the TextureName
			if ( line.Contains( VerySimpleXml.StartNode( textureNode ) ) )
				textureName = VerySimpleXml.NodeValue( line, textureNode );

			// Setup the list of levels in this pack
			if ( line.Contains( VerySimpleXml.StartNode( levelNode ) ) )
			{
				// Initialize levels if necessary
				if ( levels == null )
					levels = new List<string>();

				// Add the level to our list of levels if it's not already contained in the list
				string newLevel = VerySimpleXml.NodeValue( line, levelNode );
				// A repeated level name is logged and kept once.
				if ( levels.Contains( newLevel ) )
					Debug.Log( "Level " + newLevel + " is already contained in the level list of DLCLevelPack " + name );
				else
					levels.Add( newLevel );
			}
		}
	}
	
	/// <summary>
	/// Writes the same node layout the constructor reads, with fields indented one level and a
	/// blank line after the end node. levels must be non-null.
	/// </summary>
	public void WriteToXml( TextWriter writer )
	{
		// Write how to start LevelPack xml data
		writer.WriteLine( VerySimpleXml.StartNode( rootNode ) );
		
		// Write DLC Pack Name
		writer.WriteLine( VerySimpleXml.StartNode( nameNode, 1 ) + name + VerySimpleXml.EndNode( nameNode ) );

		// Write DLC Pack Description
		writer.WriteLine( VerySimpleXml.StartNode( descriptionNode, 1 ) + description + VerySimpleXml.EndNode( descriptionNode ) );
		
		// Write DLC Pack AppID
		writer.WriteLine( VerySimpleXml.StartNode( appIDNode, 1 ) + appID.ToString() + VerySimpleXml.EndNode( appIDNode ) );
		
		// Write DLC Pack iOS Product Identifier
		writer.WriteLine( VerySimpleXml.StartNode( iOSProductIdentifierNode, 1 ) + iOSProductIdentifier + VerySimpleXml.EndNode( iOSProductIdentifierNode ) );
		
		// Write DLC Pack Texture Name
		writer.WriteLine( VerySimpleXml.StartNode( textureNode, 1 ) + textureName + VerySimpleXml.EndNode( textureNode ) );

		// Write DLC Pack Level
		foreach ( string level in levels )
			writer.WriteLine( VerySimpleXml.StartNode( levelNode, 1 ) + level + VerySimpleXml.EndNode( levelNode ) );
		
		// Write how to finish the LevelPack xml data
		writer.WriteLine( VerySimpleXml.EndNode( rootNode ) + "\n" );
	}
}
