using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {
	// Put any objects you want to tween in the Inspector
	// For this demo I created:
	//  - A cube that will move from its starting position to a specific coordinate (A)
	//  - A cube that will move from its starting position to a relative position (B)
	public Transform cubeA, cubeB;

	void Start() {
		// Initialize DOTween, logging errors only
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		// First cube
		cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

		// Second cube
		DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
	}
}
