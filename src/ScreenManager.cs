using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows one scene at a time; the main menu opens first. The device back key goes to the open
/// popup first and, when no popup takes it, to the open scene.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance { get; private set; }

    public List<SceneBase> scenes = new List<SceneBase>();

    public SceneBase CurrentScene { get; private set; }

    private object[] currentParams;

    public void Awake()
    {
        Instance = this;
        foreach (var scene in this.scenes)
        {
            scene.gameObject.SetActive(false);
        }
    }

    public void Start()
    {
        this.SwitchScene(typeof(MainMenuScene));
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !GameWidePopupController.Instance.Back())
        {
            this.CurrentScene.Back();
        }
    }

    /// <summary>
    /// Closes and hides the open scene, then shows the scene of that type and opens it with args.
    /// </summary>
    public void SwitchScene(Type sceneType, params object[] args)
    {
        if (this.CurrentScene != null)
        {
            this.CurrentScene.Closed();
            this.CurrentScene.gameObject.SetActive(false);
        }
        this.CurrentScene = this.scenes.First(x => x.GetType() == sceneType);
        this.currentParams = args;
        this.CurrentScene.gameObject.SetActive(true);
        this.CurrentScene.Opened(args);
        this.CurrentScene.PostOpened();
    }

    /// <summary>
    /// Re-opens the open scene with the parameters it was opened with.
    /// </summary>
    public void Reload()
    {
        this.SwitchScene(this.CurrentScene.GetType(), this.currentParams);
    }
}
