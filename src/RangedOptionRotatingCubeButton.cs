/*
 * A cube button whose materials stand for option values; it tracks the current index and ignores
 * enter, exit, press and up events.
 */
using UnityEngine;

public class RangedOptionRotatingCubeButton : RotatingCubeButton
{
	protected int  current;
	
	public override void OnEnter()
	{
	}
	
	public override void OnExit()
	{
	}
	
	public override void OnPress()
	{
	}
	
	public override void OnUp()
	{
	}
	
	public void SetCurrent(int current)
	{
		this.current = current;
		ApplyMaterialAtIndex(current);
	}
	
	public int Next()
	{
		// Wraps around, so with 3 materials the index goes 2 to 0.
		current = current + 1 >= materials.Length  ?  0  :  current + 1;
		ApplyMaterialAtIndex(current);
		
		return current;
	}
}
