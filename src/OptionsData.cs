/*
 * Keeps one OptionsData holding the music flag across scene loads. The first instance persists,
 * and later copies destroy themselves in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class OptionsData : MonoBehaviour
{
    private static OptionsData instanceRef;

    public bool musicOn;
    
    // Awake is called before the first frame update
    private void Awake()
    {
        if(instanceRef == null)
        {
            instanceRef = this;
            DontDestroyOnLoad(gameObject);
        }

        else
        {
            DestroyImmediate(gameObject);
        }
        
        musicOn = true;
    }
}
