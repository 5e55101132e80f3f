/*
 * Plain per-level tallies and two landing flags, kept as public fields with no logic of their own.
 */
using UnityEngine;

public class LevelScore : MonoBehaviour {
	public int kisses;
    public int hugs;
    public int spectators;
    public int plateScore;
    public int plateCount;
    public int stunts;
    public int graffitis;
    public bool redLanding;
    public bool orangeLanding;
    public int bonesAward;
    public int numRewinds;
}
