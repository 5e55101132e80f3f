using UnityEngine;

// intention here is to remove dependency on videobutton script, which is iTween dependent
public class Button : MonoBehaviour {

	// current state; used to apply material
	protected ButtonStates state;

	// materials: 0 = normal, 1 = hover, 2 = pressed
	public Material[] materials;

	// audio clips: 0 - onEnter, 1 - onHover, 2 - onExit, 3 - onDown, 4 - onPress, 5 - onUp
	public AudioClip[] audioClips;

	// action the button owner should do when this button is activated -- the owner decides this string from the button's keyed name
	public string action;

	// if this value is true, then the call back is invoked when buttons are depressed instead of released
	public bool actionOnDown;

	// Use this to initialize the button's icon tool tip
	public string tooltip;

	// cached references
	[System.NonSerialized]
	public Renderer rend;
	[System.NonSerialized]
	public Transform t;

	protected virtual void Awake () {
		rend = renderer;
		t = transform;
	}

	// event methods; overridable by subclasses as needed
	public virtual void OnEnter() {
		PlayClipForEvent( ButtonEvents.onEnter );
		ApplyMaterialForState( ButtonStates.hover );
	}
	
	public virtual void OnHover() {
		PlayClipForEvent( ButtonEvents.onHover );
		ApplyMaterialForState( ButtonStates.hover );
	}
	
	public virtual void OnExit() {
		PlayClipForEvent( ButtonEvents.onExit );
		ApplyMaterialForState( ButtonStates.normal );
	}
	
	public virtual void OnDown() {
		PlayClipForEvent( ButtonEvents.onDown );
		ApplyMaterialForState( ButtonStates.pressed );
	}
	
	public virtual void OnPress() {
		PlayClipForEvent( ButtonEvents.onPress );
		ApplyMaterialForState( ButtonStates.pressed );
	}
	
	public virtual void OnUp() {
		PlayClipForEvent( ButtonEvents.onUp );
		ApplyMaterialForState( ButtonStates.normal );
	}

	// abstract this into something prettier
	void PlayClipForEvent( ButtonEvents buttonEvent ) {
		int clipIdx = (int)buttonEvent;

		if( audioClips == null || clipIdx >= audioClips.Length  ) {
			return;
		}

		AudioManager.Singleton.Play( audioClips[clipIdx] );
	}

	// abstract this into something prettier
	void ApplyMaterialForState( ButtonStates buttonState ) {
		int stateIdx = (int)buttonState;

		if( materials == null || stateIdx >= materials.Length  ) {
			return;
		}

		rend.sharedMaterial = materials[stateIdx];
	}

	public void ApplyMaterialAtIndex( int idx ) {
		if( materials == null || idx >= materials.Length  ) {
			return;
		}

		rend.sharedMaterial = materials[idx];
	}
}
