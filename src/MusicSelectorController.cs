/*
 * Click handlers fire the SelectOn and SelectOff triggers on this GameObject's Animator and log
 * each call.
 */
using UnityEngine;
using Ionic.Zip;
using UnityEngine.UI;

public class MusicSelectorController : MonoBehaviour
{
	private Animator animator;
	public static MusicSelectorController singleton;
	

	void Awake()
	{
		// The static slot holds whichever instance woke last.
		singleton = this ;
		// Both handlers need an Animator on this same GameObject.
		animator = this.GetComponent<Animator>();
	}

	void Start()
	{

	}

	public void onClickOn(){
		
		animator.SetTrigger("SelectOn");
		Debug.Log("onClickOn");
	}

	public void onClickOff(){
		
		animator.SetTrigger("SelectOff");
		Debug.Log("onClickOff");
	}



	void Update()
	{

	}
}
