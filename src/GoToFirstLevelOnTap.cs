/*
 * Preloads scene 0 asynchronously from Start but holds back its activation until a Cardboard
 * trigger click allows it.
 */
using UnityEngine;

public class GoToFirstLevelOnTap : MonoBehaviour {

    private static CardboardControl ms_pCardboard;

    AsyncOperation m_loadLevel;

    public void Start()
    {
        ms_pCardboard = GameObject.Find("CardboardControlManager").GetComponent<CardboardControl>();
        ms_pCardboard.trigger.OnClick += this.CardboardClick;
        m_loadLevel = Application.LoadLevelAsync(0);
        m_loadLevel.allowSceneActivation = false;
    }

    public void CardboardClick(
        object sender
        ) {
        // The switch happens once loading finishes; a click made earlier just lets the scene
        // activate as soon as it is ready.
        m_loadLevel.allowSceneActivation = true;
    }
}
