/*
 * Drives the phase button shown during play. Each frame it hides or shows its graphics from global
 * game state and slides the colored markers back toward x = 1. When the state from manager
 * changes, it calls Refresh, which jumps the marker for the new state out to x = -90 and updates
 * the label. A click-off on the sibling menuButton while the graphics are visible calls
 * manager.PressPhaseButton and starts a flicker coroutine on fgm.inst.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewPhaseButton : MonoBehaviour {
    private menuButton mb;
    public List<SpriteRenderer> colors;
    public readOut tm;
    public string[] texts;
    public GameObject graphicsHolder;
    /// <summary>
    /// Last state that Refresh handled. The initial -1 means none yet, so the first non-negative
    /// state always triggers Refresh.
    /// </summary>
    int PREVPHASE = -1;

    void Start () {
        mb = GetComponent<menuButton>();
        graphicsHolder.SetActive(false);
    }
    private void Awake() {
        graphicsHolder.SetActive(false);
    }
    private void OnEnable() {
        graphicsHolder.SetActive(false);
    }
    void Update () {
        if (fgm.cutscene || manager.cannotExecute || fgm.MenuIsOpen() || player.Aiming()) {
            graphicsHolder.SetActive(false);
        } else {
            graphicsHolder.SetActive(true);
        }
        // Checked after the first test so it can override it: while preparing with an empty draft
        // and preparation not skipped, the button stays hidden.
        if (partyMenu.Preparing()
                && partyMenu.inst.GetDraft().Length == 0
                && !mapInfo.inst.skipPreparation) {
            graphicsHolder.SetActive(false);
        }
        for (int i = 0; i < colors.Count; i++) {
            Vector3 lp = colors[i].transform.localPosition;
            // Eases each marker toward (1, 0) and keeps its z. With a factor of deltaTime*10 the
            // gap shrinks by about a sixth per frame at 60 fps, so a marker placed at -90 by
            // Refresh slides back over several frames.
            colors[i].transform.localPosition = Vector3.Lerp(lp, new Vector3(1, 0, lp.z), Time.deltaTime * 10);
        }

        if (PREVPHASE != manager.GetCurrentState()) {
            Refresh();
        }
        // The button is clickable only while its graphics are shown in the hierarchy.
        mb.active = graphicsHolder.activeInHierarchy;
        if (mb.ClickOff() && graphicsHolder.activeInHierarchy) {
            manager.PressPhaseButton();
            fgm.inst.StartCoroutine(tools.FlickerButton(mb));
        }

        // The label is also set every frame, guarded against negative states and states beyond the
        // texts array.
        if (manager.GetCurrentState() >= 0 && texts.Length > manager.GetCurrentState()) {
            tm.SetText(texts[manager.GetCurrentState()]);
        }
    }
    void Refresh() {
        int i = manager.GetCurrentState();
        // Negative states return before PREVPHASE is updated, so the markers and label keep their
        // last values.
        if (i < 0) {
            return;
        }
        if (i != PREVPHASE) {
            for (int j = 0; j < colors.Count; j++) {
                // The marker whose index equals the state goes far left at z -0.5, the previous
                // state's marker sits at z -0.3, and the others at z -0.2, giving each group its
                // own depth.
                if (j == i) {
                    colors[j].transform.localPosition = new Vector3(-90, 0, -0.5f);
                } else if (j == PREVPHASE) {
                    colors[j].transform.localPosition = new Vector3(1, 0, -0.3f);
                } else {
                    colors[j].transform.localPosition = new Vector3(1, 0, -0.2f);
                }
            }
        }
        if (texts.Length > i) {
            tm.SetText(texts[i]);
        }

        PREVPHASE = i;
    }


}
