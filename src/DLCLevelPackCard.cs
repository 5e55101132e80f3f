/*
 * Runs one downloadable-pack card in the gallery: it holds the pack data, its level buttons and
 * the button place transforms the gallery positions them at. The card starts locked; Unlock hides
 * the foreground overlay, unlocks each button's level data and asks the gallery to refresh button
 * looks. While selected it wobbles and pulses around initialLocalScale, and deselecting restores
 * that scale and an identity rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DLCLevelPackCard : Button
{
	[NonSerializedAttribute]
	public DLCLevelPack packData;

	[NonSerializedAttribute]
	public bool locked = true;
	[NonSerializedAttribute]
	public List<DLCLevelButton> levelButtons;
	public Transform[] buttonsPlaces;
	
	public Renderer backgroundRenderer;

	public Renderer foregroundRenderer;
	
	public Texture2D oversizedBGTexture;
	
	protected bool selected = false;
	
	[NonSerializedAttribute]
	public Vector3 initialPosition;
	[NonSerializedAttribute]
	public Vector3 initialLocalScale;
	
	protected float selectedTime;
	
	protected override void Awake()
	{
		base.Awake();
		
		// The gallery overwrites this on mobile after applying its card scale.
		initialLocalScale = t.localScale;
	}

	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			if ( selected != value )
			{
				selected = value;
				
				if ( selected )
					selectedTime = Time.time;
				else
				{
					transform.localScale = initialLocalScale;
					transform.localRotation = Quaternion.identity;
				}
			}
		}
	}
	
	public void SetOversized( int numColumns )
	{
		// Only three columns are supported: both renderers get x scale 66 and local x 1.8,
		// widening the card to hold a third button column.
		if ( numColumns == 3 )
		{
			// Create bigger bg card.
			Vector3 tempLocalScale = backgroundRenderer.transform.localScale;
			tempLocalScale.x = 66f;

			// Move it so it's right.
			Vector3 tempBGLocalPosition = backgroundRenderer.transform.localPosition;
			Vector3 tempFGLocalPosition = foregroundRenderer.transform.localPosition;
			tempBGLocalPosition.x = 1.8f;
			tempFGLocalPosition.x = 1.8f;
			backgroundRenderer.transform.localScale = tempLocalScale;
			foregroundRenderer.transform.localScale = tempLocalScale;
			backgroundRenderer.transform.localPosition = tempBGLocalPosition;
			foregroundRenderer.transform.localPosition = tempFGLocalPosition;
		}
		else
			Debug.Log( "Number of columns not supported!" );
	}

	void Update()
	{
		if ( selected )
		{
			Vector3 vec = t.localRotation.eulerAngles;
			// Yaw swings ±6° (period π s), and a faster ±2.5% pulse scales all three axes by
			// initialLocalScale.x.
			vec.y = Mathf.Sin( ( Time.time - selectedTime ) * 2 ) * 6;
			t.localRotation = Quaternion.Euler( vec );
			
			t.localScale = Vector3.one * ( 1f + Mathf.Sin( ( Time.time - selectedTime ) * 8 ) * 0.025f ) * initialLocalScale.x;
		}
	}
	
	public void Unlock()
	{
		locked = false;
		
		// The foreground renderer, which shares the background's texture, is hidden to show the
		// card as unlocked.
		foregroundRenderer.enabled = false;
		
		foreach ( DLCLevelButton button in levelButtons )
			button.Data.Locked = false;
		
		if ( LevelSelectScreen.instance != null )
			LevelSelectScreen.instance.dlcLevelGallery.RefreshLevelButtonAppearances();
	}
	
	public override void OnEnter() {}
	
	public override void OnHover() {}
	
	public override void OnExit() {}
	
	public override void OnDown()
	{
		if ( audioClips != null && audioClips.Length > 0 )
			AudioManager.Singleton.Play( audioClips[0] );
	}
	
	public override void OnPress() {}
	
	public override void OnUp() {}
}
