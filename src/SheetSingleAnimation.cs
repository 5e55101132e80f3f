/*
 * Plays a sprite sheet by moving the material's texture offset across a grid of frames as time
 * passes. Start sizes the texture scale to one frame and turns the inspector's Vector3 entries
 * into sections. Each Update then advances a fractional offset, wraps or ends it, lets
 * IterateSections replay any section it has entered, and then sets the texture offset. Subclasses
 * can override Update and OnAnimationEnd.
 */
using UnityEngine;

public class SheetSingleAnimation : MonoBehaviour {

	private int currentAnimationFrame = 0;
	/// <summary>
	/// Update copies the current frame here first, so IterateSections runs its checks only on
	/// updates where the frame number changes.
	/// </summary>
	private int previousAnimationFrame = -1;
	
	//how fast should the animation play frames
	public float animationSpeed;
	
	//how far are we through the current animation in terms of frames (might be fractional animation)
	private float animationOffset;
	
	//how many frames are in a row (based on a grid)
	public int numFramesInRow;
	//how many total frames are there
	public int numFramesTotal;
	//what is the width and height of each frame
	public Vector2 frameSize;
	//are we playing
	public bool isEnabled;
	//material we are using (used for setting primary texture)
	private Material mat;
	//should we loop the animation or stop at the last frame
	public bool loopAnimation;
	
	/// <summary>
	/// Sections are entered only in order of increasing start. Nothing in the class resets this
	/// value, so each section start is entered at most once in the component's lifetime.
	/// </summary>
	private int lastEnteredSectionStart = -1;
	
	/// <summary>
	/// A struct copy, so the repeat countdown on it never alters the entry held in sections.
	/// </summary>
	private Section currentSection;
	//the sections to loop through
	private Section[] sections;
	
	//setup the sections
	public struct Section{

		/// <summary>
		/// First frame of the section, inclusive.
		/// </summary>
		public int sectionStart;
		/// <summary>
		/// Last frame of the section; it is left once the frame goes past this value.
		/// </summary>
		public int sectionEnd;
		/// <summary>
		/// Total number of passes through the section. A value of 1 or less gives a single pass.
		/// </summary>
		public int sectionRepeat;
		
		public Section(int _sectionStart, int _sectionEnd, int _sectionRepeat){
			sectionStart = _sectionStart;
			sectionEnd = _sectionEnd;
			sectionRepeat = _sectionRepeat;
		}
		
		/// <summary>
		/// x, y and z are floored into start, end and repeat. For example, (4.7, 9, 3) becomes
		/// start 4, end 9, repeat 3.
		/// </summary>
		public Section(Vector3 v){
			sectionStart = Mathf.FloorToInt(v.x);
			sectionEnd = Mathf.FloorToInt(v.y);
			sectionRepeat = Mathf.FloorToInt(v.z);
		}
		
		public override string ToString()
		{
			return "start: "+sectionStart.ToString()+" end: "+sectionEnd.ToString()+" repeat: "+sectionRepeat.ToString();
		}
	}
	/// <summary>
	/// The sections, done this way because Vector3 is serializable but user defined structs are not. simply
	/// converted to regular struct on Start.
	/// </summary>
	public Vector3[] _sections;
	
	/// <summary>
	/// 0 means searching for a section to enter; 1 means inside currentSection.
	/// </summary>
	private int sectionState = 0;
	
	void Start () {
		// Uses the renderer's own material instance, so the texture offsets set here affect only
		// this object.
		mat = renderer.material;
		// For example, a 128×128 frame on a 512×256 texture gives a scale of (0.25, 0.5), exactly
		// one frame.
		mat.mainTextureScale = new Vector2(frameSize.x/mat.mainTexture.width, frameSize.y/mat.mainTexture.height);
		
		sections = new Section[_sections.Length];
		for(int i=0;i<_sections.Length;i++){
			sections[i] = new Section(_sections[i]);
		}
		
		// The Vector3 array is only needed for this conversion and is cleared once the sections
		// are built.
		_sections = null;
		
		
	}
	
	//go back to the beginning of whatever animation we were on
	public void ResetToBeginning(){
		currentAnimationFrame = 0;
		animationOffset = 0;
		// lastEnteredSectionStart is not cleared, so sections that have already been entered will
		// not play again after a reset.
		sectionState = 0;
		
		mat.mainTextureOffset = new Vector2(0,0);
	}
	
	protected virtual void Update () {
		
		if(isEnabled){
		
			previousAnimationFrame = currentAnimationFrame;		
			
			animationOffset += animationSpeed*Time.deltaTime;
			
			// For example, with 8 frames, looping turns an offset of 8.3 into 0.3, which is frame
			// 0.
			if(animationOffset>numFramesTotal-1){
				if(loopAnimation){
					if(animationOffset>=numFramesTotal) animationOffset-=Mathf.Floor(animationOffset);
				}else{
					// The offset is held at the last frame, so this runs on every enabled Update
					// once the end is reached.
					animationOffset = numFramesTotal-1;
					OnAnimationEnd();
				}
			}
			
			currentAnimationFrame = Mathf.FloorToInt(animationOffset);
			
			// Sections run before the texture is set, so a jump they make is what gets drawn this
			// update.
			IterateSections();	
			SetTextureOffset();
		
		}
		
		
	}
	
	private void IterateSections(){
			
		if(currentAnimationFrame!=previousAnimationFrame){
		
			if(sectionState==0){ //we're not currently on a section, keep looking until we enter one
				for(int i=0;i<sections.Length;i++){
					Section s = sections[i];
					
					// Enters the first section in array order whose start has been reached and
					// lies beyond the last section entered.
					if(currentAnimationFrame >= s.sectionStart && lastEnteredSectionStart<s.sectionStart){
						currentAnimationFrame = s.sectionStart;//start the loop
						sectionState = 1;		
						currentSection = s;
						lastEnteredSectionStart = currentSection.sectionStart;
						break;
					}
				}
			}else if(sectionState ==1){//we are on a section!
				if(currentAnimationFrame > currentSection.sectionEnd){
					if(currentSection.sectionRepeat>1){
						// Keeps the fractional part of the offset and moves the whole part back to
						// the section start. For example, with start 4, 7.2 becomes 4.2. With
						// repeat 3 the section plays three times before the search resumes.
						animationOffset-=Mathf.Floor(animationOffset)-lastEnteredSectionStart;//weird math, but this achieves the desired result.
						currentAnimationFrame = lastEnteredSectionStart;
						currentSection.sectionRepeat--;
					}else{
						sectionState = 0; //stop the loop and start looking for sections again
					}
				}
			}
		}
	}
	
	/// <summary>
	/// numFramesInRow must be nonzero, or the modulo below throws.
	/// </summary>
	private void SetTextureOffset(){
		Vector2 offset = Vector2.zero;
		// Rows run downward from the top of the texture. For example, with scale (0.25, 0.5) and 4
		// frames per row, frame 5 is in row 1, which gives y = 1 - 0.5 - 0.5 = 0 and x = 0.25.
		offset.y = 1-mat.mainTextureScale.y-Mathf.FloorToInt((float)currentAnimationFrame/(numFramesInRow))*mat.mainTextureScale.y%1;//v offset
		offset.x = (currentAnimationFrame%numFramesInRow)*mat.mainTextureScale.x;//u offset		
		mat.mainTextureOffset = offset;
	}
	
	/// <summary>
	/// Empty hook, called when a non-looping animation runs past its last frame.
	/// </summary>
	protected virtual void OnAnimationEnd(){
		
	}
}
