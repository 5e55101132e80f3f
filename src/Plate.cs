/*
 * A collectible plate. When a player-layer collider enters its trigger, it adds points by plate
 * type to the level score, counts the hit, plays a sound and destroys itself. SyncMaterial picks
 * the renderer material from plateType and adds a second material on Standalone above the two
 * fastest quality levels.
 */
using UnityEngine;

public class Plate : MonoBehaviour {

    public PlateType plateType;
    public AudioClip[] plateHitClips;
    public AudioClip[] plateHitClipsOnScoringPlateLevels;
    public Material[] plateMaterials;
    public Material plateMaterialFix;

    private void OnTriggerEnter(Collider col) {
        HandleTrigger(col);
    }

    public void SyncMaterial() {
        // The exact type check means subclasses keep their own materials.
        if (GetType() == typeof(Plate)) {
            if (Utilities.platform == Platform.Standalone && QualitySettings.currentLevel != QualityLevel.Fastest && QualitySettings.currentLevel != QualityLevel.Fast) {
                Material[] mats = new Material[2];
                // plateType is cast to an index, so plateMaterials must follow the PlateType
                // order.
                mats[0] = plateMaterials[(int)plateType];
                mats[1] = plateMaterialFix;
                renderer.sharedMaterials = mats;
            } else {
                renderer.sharedMaterial = plateMaterials[(int)plateType];
            }
        }
    }

    protected virtual void HandleTrigger(Collider col) {
        if (col.gameObject.layer == Layers.playerLayer) {
            GameController.singleton.levelScore.plateScore += GetPlateScore(plateType);
            GameController.singleton.levelScore.plateCount++;

            // On scoring-plate levels, score250 plays clip 0 and every other type plays clip 1;
            // other levels pick a random hit clip.
            if (GameController.singleton.level.is_level_scoring_plate == 1) {
                if (plateType == PlateType.score250)
                    AudioManager.Singleton.Play(plateHitClipsOnScoringPlateLevels[0]);
                else if (plateType == PlateType.score500)
                    AudioManager.Singleton.Play(plateHitClipsOnScoringPlateLevels[1]);
                else
                    AudioManager.Singleton.Play(plateHitClipsOnScoringPlateLevels[1]);
            } else
                AudioManager.Singleton.Play(plateHitClips[Random.Range(0, plateHitClips.Length)]);

            // Destroy takes effect at the end of the frame, which stops the plate from scoring on
            // later frames.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Maps a plate type to its points, where scoreFunky gives 4000 and any unlisted type gives 0.
    /// </summary>
    private int GetPlateScore(PlateType plateType) {
        int score = 0;
        switch (plateType) {
            case PlateType.score250:
                score = 250;
                break;
            case PlateType.score500:
                score = 500;
                break;
            case PlateType.score750:
                score = 750;
                break;
            case PlateType.score1000:
                score = 1000;
                break;
            case PlateType.score2000:
                score = 2000;
                break;
            case PlateType.scoreFunky:
                score = 4000;
                break;
            default:
                break;
        }
        return score;
    }

}
