/*
 * Popup that presents one newly met enemy and leaves closing to the gameplay scene.
 */
using UnityEngine;

public class NewEnemyPopup : MonoBehaviour
{
    public GameObject EnemiesContainer;

    public void Show(string enemyName)
    {
        gameObject.SetActive(true);
        // Only children whose object name equals enemyName stay active; a name with no match hides
        // them all.
        foreach (Transform child in EnemiesContainer.transform)
        {
            child.gameObject.SetActive(child.name == enemyName);
        }
    }

    public void Start()
    {
    }

    public void Close()
    {
        GamePlayScene.Instance.HideNewEnemyPopup();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
