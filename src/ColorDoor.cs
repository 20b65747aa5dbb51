/*
 * Loops the object's own material through dimmed red, green and yellow, 0.3 s each, without end.
 * OnDestroy kills the sequence.
 */
using UnityEngine;
using DG.Tweening;

public class ColorDoor : MonoBehaviour {

    Material mat;
    Sequence s;
	void Start () {
        mat = GetComponent<Renderer>().material;

        s = DOTween.Sequence();
        s.Append(mat.DOColor(Color.red * 0.5f, 0.3f));
        s.Append(mat.DOColor(Color.green * 0.5f, 0.3f));
        s.Append(mat.DOColor(Color.yellow * 0.5f, 0.3f));
        s.SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
    }

    void OnDestroy()
    {
        s.Kill();
    }
}
