/*
 * Boot step: initialises DOTween in Awake, then after 0.3 seconds hides the logo and loads the
 * Home scene through the shared scene loader.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class InitGame : MonoBehaviour
{
    [SerializeField] private GameObject logo;
    
   private bool isFirstTimeUserSession;

    private void Awake(){
        DOTween.Init();   
    }
    
    void Start () 
    {
        StartCoroutine(LoadHomeScene());
    }

    IEnumerator LoadHomeScene()
    {
        yield return new WaitForSeconds(0.3f);
        logo.SetActive(false);
        bl_SceneLoaderUtils.GetLoader.LoadLevel("Home");
    }
}
