// Stand-in for the mode enum of the free decal script (see Decal.cs): which mesh of the affected
// objects a decal is projected onto. Only the mode the game uses is declared.
public enum DecalMode
{
	MESH_COLLIDER
}
