/*
 * Turns button events into boolean flags that other scripts poll. OnPress and OnClick set the
 * one-shot flags onpress, onrelease and onclick, then start a coroutine that clears them at the
 * end of the frame. The ispressed and onhover flags keep their value until the next event changes
 * them.
 */
using UnityEngine;
using System.Collections;

public class BtnState : MonoBehaviour
{
	public bool onhover;
	public bool onpress;
	public bool onrelease;
	public bool ispressed;
	public bool onclick;

	public void Init()
	{
		onhover = false;
		onpress = false;
		onrelease = false;
		ispressed = false;
		onclick = false;
	}

	void OnHover( bool isOver )
	{
		onhover = isOver;
	}

	void OnPress( bool isPressed )
	{
		ispressed = isPressed;

		if( ispressed )
		{
			onpress = true;
			StartCoroutine( statefalse( true ) );
		} else {
			onrelease = true;
			StartCoroutine( statefalse( false ) );
		}
	}


	void OnClick()
	{
		onclick = true;
		StartCoroutine( stateclickfalse() );
	}

	/// <summary>
	/// Waiting for the end of the frame keeps the flag true through every Update in the current
	/// frame.
	/// </summary>
	IEnumerator statefalse( bool press )
	{
		yield return new WaitForEndOfFrame();
		if( press )
		{
			onpress = false;
		} else {
			onrelease = false;
		}
	}

	IEnumerator stateclickfalse()
	{
		yield return new WaitForEndOfFrame();
		onclick = false;
	}
}
