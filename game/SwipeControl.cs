/*
 * Turns horizontal touch drags inside mouseRect into a fractional position, smoothValue, that
 * follows an integer index, currentValue, in the range 0 to maxValue. While a finger drags,
 * smoothValue tracks it directly. On release, a flick projection may choose a new index, and
 * whenever nothing is touched, SmoothDamp eases smoothValue toward that index. Touches are read
 * only while controlEnabled and the plane flag are set and the sub-menu flag is clear. Setup must
 * run after partWidth, startValue and mouseRect are set.
 */
using UnityEngine;
using System.Collections;

public class SwipeControl : MonoBehaviour {
	public bool controlEnabled = true;
	public bool allowInput = true;
	public bool clickEdgeToSwitch = true;
	
	public bool skipAutoSetup = false;
	public float partWidth;
	public int startValue;
	public int currentValue = 0;
	public int maxValue;
	public Rect mouseRect = new Rect();
	
	private float partFactor = 1f;
	public Matrix4x4 matrix = Matrix4x4.identity;
	
	public Rect leftEdgeRectForClickSwitch = new Rect();
	public Rect rightEdgeRectForClickSwitch = new Rect();
	
	public bool touched = false;
	private bool drag = false;
	
	/// <summary>
	/// For each finger id below 5, a 1 marks a touch that began inside mouseRect; only those
	/// fingers move the value.
	/// </summary>
	private int[] fingerStartArea = new int[5];
	public float smoothValue;
	private float smoothStartPos;
	private float smoothDragOffset = 0.2f;
	private float lastSmoothValue;
	/// <summary>
	/// Recent smoothValue samples, newest first; their average gives the flick speed on release.
	/// </summary>
	private float[] prevSmoothValue = new float[5];
	
	private float realtimeStamp = 0;
	
	public float maxSpeed = 20;
	private float xVelocity = 0;

	private Vector2 mStartPos;
	private Vector3 pos;
	private Vector2 tPos;
	public bool debug = false;
	
	private bool isSubMenuEnable = false;
	private bool isPlaneEnable = false;

	public Vector3 startTouchPos;
	public Vector3 currentTouchPos;

	IEnumerator Start() {
		if (clickEdgeToSwitch && !allowInput)
			Debug.LogWarning("You have enabled clickEdgeToSwitch, but it will not work because allowInput is disabled!", this);

		//might not be accurate if we are inside a component like ScrollView:
		yield return new WaitForSeconds(0.2f);
		
		if (!skipAutoSetup) {
			Setup();
		}
	}

	public void SetSubMenuEnable(bool isEnable){
		isSubMenuEnable = isEnable;
	}

	public void SetPlaneEnable(bool isEnable){
		isPlaneEnable = isEnable;
	}

	public void Setup() {
		// partFactor turns pixels into index units: with partWidth 576, a 288-pixel drag moves
		// smoothValue by 0.5.
		partFactor = 1f / partWidth;
		
		smoothValue = currentValue;
		currentValue = startValue;
		
		if (mouseRect != new Rect(0, 0, 0, 0)) {
			SetMouseRect(mouseRect);
		}
		
		if (leftEdgeRectForClickSwitch == new Rect(0, 0, 0, 0)) {
			CalculateEdgeRectsFromMouseRect();
		}
		
		if (matrix == Matrix4x4.zero) {
			matrix = Matrix4x4.identity.inverse;
		}
	}

	public void SetMouseRect(Rect myRect) {
		mouseRect = myRect;
	}
	
	public void CalculateEdgeRectsFromMouseRect() {
		CalculateEdgeRectsFromMouseRect(mouseRect);
	}
	
	/// <summary>
	/// Splits the rect into halves: (100,0,400,200) gives a left rect of (100,0,200,200) and a
	/// right rect of (300,0,200,200).
	/// </summary>
	public void CalculateEdgeRectsFromMouseRect(Rect myRect) {
		leftEdgeRectForClickSwitch.x = myRect.x;
		leftEdgeRectForClickSwitch.y = myRect.y;
		leftEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		leftEdgeRectForClickSwitch.height = myRect.height;
		
		rightEdgeRectForClickSwitch.x = myRect.x + myRect.width * 0.5f;
		rightEdgeRectForClickSwitch.y = myRect.y;
		rightEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		rightEdgeRectForClickSwitch.height = myRect.height;
	}
	
	public void SetEdgeRects(Rect leftRect, Rect rightRect) {
		leftEdgeRectForClickSwitch = leftRect;
		rightEdgeRectForClickSwitch = rightRect;
	}
	
	private float GetAvgValue(float[] arr) {
		float sum = 0;
		for (int i = 0; i < arr.Length; i++) {
			sum += arr[i];
		}
		return sum / arr.Length;
	}
	
	private void FillArrayWithValue(float[] arr, float val) {
		for (int i = 0; i < arr.Length; i++) {
			arr[i] = val;
		}
	}
	
	void Update() {
		if (controlEnabled == true && isSubMenuEnable == false && isPlaneEnable == true) {
			if(allowInput){
				foreach (Touch t in Input.touches) {
					// Touch y counts from the bottom, so it is flipped to a top-left origin before
					// it is mapped through the inverse matrix and tested against mouseRect.
					pos = new Vector3(t.position.x, Screen.height - t.position.y, 0);
					tPos = matrix.inverse.MultiplyPoint3x4(pos);
					
					if (t.fingerId < fingerStartArea.Length) {
						if (t.phase == TouchPhase.Began && mouseRect.Contains(tPos)) {
							fingerStartArea[t.fingerId] = 1;
						}
						
						if (fingerStartArea[t.fingerId] == 1) {
							touched = true;
							
							if (t.phase == TouchPhase.Began) {
								startTouchPos = tPos;
								// Adding the start x here makes the drag formula return the
								// current value at the start point; moving the finger left then
								// raises smoothValue.
								smoothStartPos = smoothValue + tPos.x * partFactor;
								// Filling the history with the current value keeps samples from an
								// earlier drag out of the release speed.
								FillArrayWithValue(prevSmoothValue, smoothValue);
							}
							
							if (t.phase == TouchPhase.Moved && touched) {
								drag = true;
								
								currentTouchPos = tPos;

								smoothValue = smoothStartPos - tPos.x * partFactor;
								
								//for bouncing effect on edges
								if (smoothValue < -0.12f) {
									smoothValue = -0.12f;
								} else if (smoothValue > maxValue + 0.12f) {
									smoothValue = maxValue + 0.12f;
								}
							}
							
							if (t.phase == TouchPhase.Ended && touched && drag) {
								touched = false;
								drag = false;
								
								// The release projects one more step at the recent speed. With
								// currentValue 2, smoothValue 2.4 and an average of 2.1, the
								// projection is 2.7, more than 0.2 away, so the index becomes 3. A
								// projection of 2.1 would leave it at 2.
								if (currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) > 
									smoothDragOffset || currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) < -smoothDragOffset) {
									currentValue = (int)Mathf.Round(smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)));
									xVelocity = smoothValue - GetAvgValue(prevSmoothValue);
								
									//cap it to minMax
									if (currentValue > maxValue) {
										currentValue = maxValue;
									} else if (currentValue < 0) {
										currentValue = 0;
									}
								}
							}
							
							//shift the array and update
							for (int k = prevSmoothValue.Length - 1; k > 0; k--) {
								prevSmoothValue[k] = prevSmoothValue[k-1];
							}
							prevSmoothValue[0] = smoothValue;
						}
					}
					
					//a finger has been lifted
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
						touched = false;
						drag = false;
						if (t.fingerId < fingerStartArea.Length) {
							fingerStartArea[t.fingerId] = 0;
						}
					}
				}
			}
				
			if (!touched) {
				// Real time since the last enabled frame is used as delta time, so the easing
				// ignores Time.timeScale; maxSpeed caps its speed.
				smoothValue = Mathf.SmoothDamp(smoothValue, currentValue, ref xVelocity, 0.3f, maxSpeed, Time.realtimeSinceStartup - realtimeStamp);
			}
			
			realtimeStamp = Time.realtimeSinceStartup;
		}
	}
}
