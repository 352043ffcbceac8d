/*
 * Lets a player edit a TextMesh by tapping it. Awake hides the child UILabel and shows the child
 * TextMesh. When a first touch begins, a ray cast from the 2D camera that hits this object opens
 * the on-screen keyboard filled with the current text, and Update copies the text back once the
 * keyboard reports done.
 */
using UnityEngine;

public class TTextMeshTouch : MonoBehaviour {
	RaycastHit mHit;
	Camera mCamera;
	TouchScreenKeyboard mKeyboard;
	UILabel mLabel;
	TextMesh m3DText;

	public TTextMeshTouch( Camera iCamera ){
		mCamera = iCamera;
	}
	
	void Awake(){
		if( gameObject.GetComponentInChildren<UILabel>() != null ){
			mLabel = gameObject.GetComponentInChildren<UILabel>();
		}
		if( gameObject.GetComponentInChildren<TextMesh>() != null ){
			m3DText = gameObject.GetComponentInChildren<TextMesh>();
		}
		
		if( mLabel != null ){
			mLabel.gameObject.SetActive( false );	
		}
		if( m3DText != null ){
			m3DText.gameObject.SetActive( true );		
		}
	}
	
	void Update(){
		if( Input.touchCount > 0 ){
			if( Input.GetTouch(0).phase == TouchPhase.Began ){
				TouchTextMesh();
			}
		}

		if( mKeyboard != null ){
			if( mKeyboard.done ){
				if( m3DText != null ){
					m3DText.text = mKeyboard.text;
					mKeyboard = null;
				}
			}
		}
	}
	
	public void TouchTextMesh(){
		Camera aCam = MGameSystem.Self.m2DCamera;
		Ray aRay = aCam.ScreenPointToRay( Input.mousePosition );
		
		if( Physics.Raycast( aRay, out mHit, 10000f ) ){
			// The hit is matched by GameObject name, so any collider whose object has the same
			// name also opens the keyboard.
			if( mHit.collider.gameObject.name == this.gameObject.name ){
				mKeyboard = TouchScreenKeyboard.Open( m3DText.text, TouchScreenKeyboardType.Default );	
			}
		}
	}
}
