/*
 * Score panel that holds a Text reference. Its Init, UpdateScore and reset methods have empty
 * bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelScore : MonoBehaviour {
    public Text score;

    public void Init() {
    }

    public void UpdateScore(float scoreRatio) {
    }

    public void reset() {
    }
}
