using UnityEngine;

// The value indexes Plate.plateMaterials
public enum PlateType
{
	score250,
	score500,
	score750,
	score1000,
	score2000,
	scoreFunky
}
