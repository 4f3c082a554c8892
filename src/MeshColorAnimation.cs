using GarnoNo;
using UnityEngine;
using DG.Tweening;

public class MeshColorAnimation : RGMonoBehaviour {
    
    [SerializeField] float delay;
    [SerializeField] Color colorToFade = Color.white;
    [SerializeField] bool autoStart = true;
    [SerializeField] float time = 0.2f;
    [SerializeField] Ease easeType = Ease.Linear;
    
    public void Start() {
        if (autoStart) StartColorFade();
    }

    /// <summary>
    /// Loops forever as a yoyo between the mesh's current colour and colorToFade until the object
    /// is destroyed; calling this twice stacks two tweens.
    /// </summary>
    public void StartColorFade() {
        DOTween.To(HandleDOGetter, HandleDOSetter, colorToFade, time)
            .SetLink(gameObject)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(easeType)
            .SetDelay(delay);
    }
    
    private void HandleDOSetter(Color pNewValue) {
        meshFilter.ChangeMeshColor(pNewValue);
    }

    private Color HandleDOGetter() {
        return meshFilter.GetMeshColor();
    }
}
