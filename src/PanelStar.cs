/*
 * Star used on panels. It reuses Star's decrease animation and also plays the particle system, if
 * one is assigned, as soon as that animation has been started.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelStar : Star {
    public PanelStar(Image star)
    {
    }

    protected void init() {
    }

    private void removeParticles() {
    }

    protected override void decreaseStar() {
        base.decreaseStar();

        if (particleStar != null) {
            particleStar.Play();
        }
    }

    public void dispose() {
    }
}
