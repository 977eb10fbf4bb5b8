/*
 * Shows a text, then hides its own object once the animator's current layer-0 clip has run;
 * disabling the object cancels that pending hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupText : MonoBehaviour {
	public Animator animator;
	public Text popupText;

	private void OnEnable() {
		// Animatorのデフォルトのアニメーション長さを取得
		AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);

		// オブジェクトが表示されて「clipInfo[0].clip.length」病後にオブジェクトを非表示にする
		Invoke("Deactivate", clipInfo[0].clip.length);
	}

	private void OnDisable() {
		// Drops the pending Deactivate call, so each time the object is enabled it starts one
		// fresh timer.
		CancelInvoke();
	}
	
	public void SetText(string text) {
		popupText.text = text;
	}

	private void Deactivate() {
		gameObject.SetActive(false);
	}
}
