/*
 * Three position buttons map to the SelectSmall, SelectMedium and SelectLarge triggers on this
 * GameObject's Animator, and each click is logged.
 */
using UnityEngine;
using Ionic.Zip;
using UnityEngine.UI;

public class PosSelectorController : MonoBehaviour
{
	private Animator animator;
	public static PosSelectorController singleton;
	

	void Awake()
	{
		// The static slot holds the most recently woken instance, so a second copy replaces the
		// first.
		singleton = this ;
		animator = this.GetComponent<Animator>();
	}

	void Start()
	{

	}


	public void onClickClosePos(){
		
		animator.SetTrigger("SelectSmall");
		Debug.Log("onClickClosePos");
	}

	public void onClickNeutralPos(){
		
		animator.SetTrigger("SelectMedium");
		Debug.Log("onClickNeutralPos");
	}

	public void onClickFarPos(){
		
		animator.SetTrigger("SelectLarge");
		Debug.Log("onClickFarPos");
	}




	void Update()
	{

	}
}
