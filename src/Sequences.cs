using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        //Add a movement tween at the beginning
        mySequence.Append(target.DOMoveY(2, 1));

        //Add a rotation tween that runs together with the movement tween
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));

        //Add a scale tween as soon as the previous ones are finished
        mySequence.Append(target.DOScaleY(0.2f, 1));

        //Also add a movement tween that starts at the beginning and lasts the whole sequence
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());

        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
