/*
 * Sets the play button's action name, texture and tooltip to match the selected level button or
 * DLC card, and pulses its scale while an actionable item is selected. LevelButtonSelected and
 * DLCLevelPackCardSelected route to the SetTo helpers, which write the action and tooltip fields
 * that this class inherits from Button. Start must run before any selection call, because those
 * calls write to mat. OnHover and OnExit tint the button's material.
 */
using UnityEngine;

public class LevelSelectPlayButton : Button
{
	private bool scale = false;
	/// <summary>
	/// The setter acts only on a change: turning the pulse on restarts its phase, and turning it
	/// off restores the scale captured in Start.
	/// </summary>
	bool Scale
	{
		get
		{
			return scale;
		}
		set
		{
			if (scale != value)
			{
				scale = value;
				
				if (scale)
				{
					scaleStartTime = Time.time;	
				}
				else
				{
					t.localScale = initialLocalScale;
				}
			}
		}
	}
		
	bool rotate = true;
	public bool Rotate
	{
		get
		{
			return rotate;
		}
		set
		{
			rotate = value;	
		}
	}
	
	
	Vector3 initialLocalScale;
	float scaleStartTime = 0;
	
	public Texture2D playTexture;
	public Texture2D unlockTexture;
	public Texture2D viewTexture;
	public Texture2D nooTexture;
	public Texture2D buyTexture;
	public Texture2D wooTexture;
	
	
	private const string unlockedLevelTooltip = "Tap me to jump (v. to leap from) this jump (n. series of obstacles).";
	private const string unlockedReplayTooltip = "Tap me to play the video contained within this video.";
	private const string unlockedItemTooltip = "This item is always active. Tap to replay the instructional video.";
	private const string lockedTooltip = "Tap me to unlock this cube!";
	private const string lockedNeedMoreTeethTooltip = "Hey, you need more {0} to unlock this cube.";
	private const string lockedNoCostTooltip = "This cube isn't available yet, so I can't help you.";
	private const string tipTooltip = "Tap me to do nothing. ABSOLUTELY NOTHING!";
	private const string buyTooltip = "";
	private const string wooTooltip = "";
	
	private const string teethString = "teeth";
	private const string kneecapsString = "kneecaps";
	
	public Color hoverColor;
	public Color normalColor;
	
	
	Material mat;
	
	void Start()
	{
		// Reading renderer.material gives this renderer its own material instance, so texture and
		// colour changes affect only this button.
		mat = renderer.material;
		initialLocalScale = t.localScale;
	}
	
	void Update()
	{
		if (GUIController.Instance.currentScreen != LevelSelectScreen.instance) { return; }
		
		if (scale)
		{
			// Pulses the scale by up to 6% in either direction using sin(elapsed * 7.5), a period
			// of about 0.84 s, and applies the initial x scale to all three axes.
			t.localScale = Vector3.one * (1 + Mathf.Sin((Time.time - scaleStartTime) * 0.25f * 30) * 0.06f) * initialLocalScale.x;
		}
	}

	public void LevelButtonSelected(LevelButton levelButton)
	{
		// With nothing selected the button does nothing and stops pulsing.
		if (levelButton == null) 
		{
			action = string.Empty;
			Scale = false;
			mat.mainTexture = nooTexture;
			tooltip = tipTooltip;
			return;
		}
		
		LevelButtonData.ButtonType type = levelButton.Data.type;
		
		if (type == LevelButtonData.ButtonType.level)
		{
			if (levelButton.Data.Locked)
			{
				SetToUnlock(levelButton);
			}
			else
			{
				SetToYes();
			}
			
			Scale = true;
		}
		else if (type == LevelButtonData.ButtonType.replay)
		{
			if (levelButton.Data.Locked)
			{
				SetToUnlock(levelButton);
			}
			else
			{
				SetToView(unlockedReplayTooltip);
			}
			
			Scale = true;
		}
		else if (type == LevelButtonData.ButtonType.item)
		{
			if (levelButton.Data.Locked)
			{
				SetToUnlock(levelButton);
			}
			else
			{
				SetToView(unlockedItemTooltip);
			}
			
			Scale = true;
		}
		else if (type == LevelButtonData.ButtonType.tip)
		{
			SetToNo();
		}
	}
	
	void SetToUnlock(LevelButton levelButton)
	{
		action = "unlock";
		mat.mainTexture = unlockTexture;
		
		// A zero cost means the item can't be bought. Otherwise the balance is compared with the
		// cost; 40 teeth against a cost of 50 shows the need-more tooltip, though the action stays
		// "unlock".
		if (levelButton.Data.cost == 0)
		{
			tooltip = lockedNoCostTooltip;
		}
		else
		{
			bool hasEnoughMoney = false;	
			
			if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
			{
				hasEnoughMoney = PlayerData.Teeth >= levelButton.Data.cost;
				tooltip = hasEnoughMoney ? lockedTooltip : string.Format(lockedNeedMoreTeethTooltip, teethString);
			}
			else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome)
			{
				hasEnoughMoney = PlayerData.Kneecaps >= levelButton.Data.cost;
				tooltip = hasEnoughMoney ? lockedTooltip : string.Format(lockedNeedMoreTeethTooltip, kneecapsString);
			}
			else if (LevelSelectScreen.instance.IsCurrentGallery_DLC)
			{
				hasEnoughMoney = PlayerData.Kneecaps >= levelButton.Data.cost;
				tooltip = hasEnoughMoney ? lockedTooltip : string.Format(lockedNeedMoreTeethTooltip, kneecapsString);
			}
		} 
	}
	
	void SetToView(string tooltipText)
	{
		action = "view";		
		mat.mainTexture = viewTexture;
		tooltip = tooltipText;
	}
	
	void SetToNo()
	{
		action = "noo";
		Scale = false;
		mat.mainTexture = nooTexture;
		tooltip = tipTooltip;
	}
	
	void SetToYes()
	{
		action = "play";
		mat.mainTexture = playTexture;
		tooltip = unlockedLevelTooltip;
	}

	public void DLCLevelPackCardSelected(DLCLevelPackCard dlcCard)
	{
		// A missing card, or a pack whose appID is 0, leaves the button inert.
		if (dlcCard == null || (dlcCard.packData != null && dlcCard.packData.appID == 0))
		{
			action = string.Empty;
			Scale = false;
			mat.mainTexture = nooTexture;
			tooltip = tipTooltip;
			return;
		}
		
		// A locked pack offers a purchase, and an owned pack jumps to its first level.
		action = dlcCard.locked ? "buyDLCLevelPack" : "goToFirstLevelOfDLCLevelPack";
		mat.mainTexture = dlcCard.locked ? buyTexture : wooTexture;
		tooltip = dlcCard.locked ? buyTooltip : wooTooltip;
		Scale = true;
	}
	
	public override void OnHover()
	{
		mat.color = hoverColor;
	}
	
	public override void OnExit()
	{
		mat.color = normalColor;
	}
}
