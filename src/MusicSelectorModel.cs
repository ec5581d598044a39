/*
 * Holds one GameObject reference and exposes onClickOn and onClickOff handlers whose bodies do
 * nothing.
 */
using UnityEngine;
using Ionic.Zip;
using UnityEngine.UI;

public class MusicSelectorModel : MonoBehaviour
{
	public GameObject m_mainObject;
	#region MonoBehaviour


	void Start()
	{
	
	}

	public void onClickOn(){
	}

	public void onClickOff(){
	}

	void Update()
	{

	}
	#endregion	
}
