/*
 * Small, medium and large font buttons fire Animator triggers on this GameObject, using the same
 * three trigger names as the position selector.
 */
using UnityEngine;
using Ionic.Zip;
using UnityEngine.UI;

public class SizeSelectorController : MonoBehaviour
{
	private Animator animator;
	public static SizeSelectorController singleton;
	

	void Awake()
	{
		singleton = this ;
		// Every handler calls SetTrigger on this Animator, so the GameObject must carry one.
		animator = this.GetComponent<Animator>();
	}

	void Start()
	{

	}

	public void onClickSmallFont(){
		
		animator.SetTrigger("SelectSmall");
		Debug.Log("onClickSmallFont");
	}

	public void onClickMediumFont(){
		
		animator.SetTrigger("SelectMedium");
		Debug.Log("onClickMediumFont");
	}

	public void onClickLargeFont(){
		
		animator.SetTrigger("SelectLarge");
		Debug.Log("onClickLargeFont");
	}

	void Update()
	{

	}
}
