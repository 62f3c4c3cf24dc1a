/*
 * Runs the scripted beach tutorial as a linear state machine. Each frame, Update first checks for
 * a tap: a single new touch on the HUDSlots layer goes to ProcessInput. Then UpdateTutorial polls
 * the scene for steps that need no tap, such as the player reaching a trigger or an enemy dying or
 * arriving. Both methods switch on the shared state field and advance it. Most steps pair a
 * SetDialog call with showing, moving or hiding the pointing hand, the HUD hand and glows, the
 * touch disablers and enemies. Looping hand animations and the blinking continue prompt run as
 * coroutines started by name, so later steps can stop them.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Each value marks one wait: some end on a tap handled in ProcessInput, others on a scene
	/// event polled in UpdateTutorial.
	/// </summary>
	enum TutorialState
	{
		Sequence0,
		Sequence1,
		Sequence2,
		Sequence3,
		Sequence4,
		Sequence5,
		Sequence6,
		Sequence7,
		Sequence8,
		Sequence9,
		Sequence10,
		Sequence11,
		Sequence12,
		Sequence13,
	}

	SpeechBubble speechBubble;
	/// <summary>
	/// Index into shinjiTexts of the line SetDialog last showed; NextDialog and the Sequence8 and
	/// Sequence11 taps read it to count how far a multi-line talk has gone.
	/// </summary>
	int currentText = 0;
	GameObject shinjiOverlay;
	GameObject gameHand;
	GameObject handModel;
	GameObject hudHand;
	TextMesh continueText;
	/// <summary>
	/// Dialog lines addressed by index; SetDialog(n) shows line n, and NextDialog steps to n+1 but
	/// never past the last entry.
	/// </summary>
	string[] shinjiTexts = new string[] {
		"MANY THANKS AGAIN FOR HELPING OUR VILLAGE! THE JOURNEY WILL BE HARD BUT I HAVE FAITH IN YOU. NOW LETS GET STARTED!",
		"LETS MOVE UP THE BEACH UNTIL WE SEE AN ENEMY! TAP ON THE SCREEN TO MOVE YOUR NINJA!",
		"LOOK THERE'S A ZOMBIE UP AHEAD. TAP ON HIM TO THROW A SHURIKEN AT HIM!",
		"GREAT! SHURIKEN CAN BE USED TO KILL ENEMIES AT A DISTANCE! THEY REQUIRE TIME TO RE-GENERATE SO USE THEM SPARINGLY.",
		"LOOK THERE'S ANOTHER ONE. USE YOUR WEAPONS THIS TIME AND KILL IT BY DRAWING AN ATTACK PATH THROUGH IT.",
		"EXCELLENT! YOU'LL NOTICE THAT WHEN YOU DRAW A PATH, YOUR ATTACK BAR'S ENERGY IS DRAINED AND NEEDS TO REGENERATE.",
		"THE LENGTH OF YOUR ATTACK IS LIMITED TO THE AMOUNT OF ATTACK ENERGY YOU HAVE AVAILABLE AT THAT TIME!",
		"SO LONG AS YOU ARE ATTACKING, ENEMIES CANNOT HURT YOU. SO BE SURE TO DRAW YOUR PATH CAREFULLY AND NOT RUN OUT OF ENERGY!",
		"THE GREEN BAR IS YOUR HEALTH METER. IT WILL NOT REGENERATE SO BE CAREFUL NOT TO TAKE TOO MUCH DAMAGE IN BATTLE!",
		"UH-OH! LOOKS LIKE YOU ARE SURROUNDED. THIS IS THE PERFECT TIME TO USE YOUR SPECIAL ATTACK! QUICKLY DOUBLE TAP ON YOUR NINJA TO USE IT.",
		"YOUR KUNAI BLAST IS AN EFFECTIVE WAY TO ATTACK MULTIPLE ENEMIES AT ONCE AND BUY YOURSELF SOME ADDED RECOVERY TIME AFTER A LONG ATTACK.",
		"THE SPECIAL WEAPON  REGENERATES SLOWLY AFTER YOU USE IT. CLEAN UP THE LAST FEW ZOMBIES AHEAD AND WE'LL MOVE ON.",
		"EXCELLENT! WE WERE RIGHT IN HIRING YOU.",
		"EXCELLENT! WE WERE RIGHT IN HIRING YOU. AS A GESTURE OF GOOD FAITH, HERE IS SOME KOKU, GOLD AND FOOD TO GET YOU STARTED ON YOUR JOURNEY.",
		"YOU CAN EARN MUCH MORE BY KILLING ZOMBIES AND COMPLETING CAMPAIGNS TO EARN REWARDS. NOW LETâ€™S VISIT YOUR NEW HOME.",
		"THIS IS YOUR NEW HIDE-OUT. HERE YOU CAN SEE YOUR TEAM BY TAPPING ON THEM BELOW.",
		"YOU CAN ALSO TRAIN THEM TO BECOME MORE POWERFUL. USING THE + BUTTON TO UPGRADE YOUR NINJA'S ATTRIBUTES.",
		"HAVE A LOOK AROUND AND WHEN YOU'RE READY LET'S VISIT THE NINJA STORE.",
		"THE STORE IS FULL OF FOOD, NINJA MAGIC AND UPGRADE ITEMS THAT WILL MAKE YOUR NINJA MORE POWERFUL. YOU CAN ALSO BUY MORE KOKU AND GOLD.",
		"THE STORE IS CLOSED BUT YOU CAN STILL HAVE A LOOK AROUND. WHEN YOU ARE READY, MEET ME AT THE NINJA STASH. I'LL SHOW YOU HOW TO TAKE ITEMS INTO BATTLE WITH YOU!",
		"ALL THE ITEMS YOU BUY OR FIND WILL APPEAR IN YOUR NINJA STASH! TO TAKE THEM INTO BATTLE, JUST DRAG THE ITEM INTO AN INVENTORY SLOT.",
		"TRY DRAGGING THE RICEBALL I GAVE YOU INTO THE EMPTY INVENTORY SLOT.",
		"EXCELLENT! YOU CAN UNLOCK MORE INVENTORY SLOTS SO YOU CAN CARRY MORE ITEMS INTO BATTLE WITH YOU!",
		"WELL IT LOOKS LIKE YOU'RE READY TO BEGIN YOUR FIRST MISSION! TAP ON THE MAP AND SELECT HAMATCHI HARBOR.",
		"YOUR JOURNEY WILL BE READY TO BEGIN ONCE YOU SELECT A  DIFFICULTY. GOOD LUCK! MAY YOUR WEAPON STRIKE FAST AND TRUE!",
		"YOU HAVE DRAINED YOUR SHADOW POWER! WAIT FOR IT TO REFILL OR REFILL IT INSTANTLY FOR 1 GOLD!",
		"OUR JOURNEY BEGINS AT HAMATCHI HARBOR! IT WAS ONCE A PEACEFULL FISHING VILLAGE BUT IT'S NOW A VILLAGE OF THE DAMNED! CLEAR IT OUT SO THE PEOPLE MAY RETURN.",
		"CONGRATULATIONS! YOU HAVE COMPLETED THE MISSION AND UNLOCKED THE 'BEACHED' ARENA, BAMBOO FOREST MISSION AND THE GEISHA HOUSE!",
		"WELCOME TO THE GEISHA HOUSE. HERE YOU CAN HIRE GEISHAS WITH SOME VERY SPECIAL SKILLS TO ASSIT YOU IN BATTLE!",
		"THEY WILL APPEAR IN YOUR NINJA STASH AND WORK LIKE ANY OTHER ITEM.",
		"DRAG THE TARGET ONTO THE BATTLEFIELD WHERE YOU WISH YOUR GEISHA TO ATTACK!"
		};

	TutorialState state = TutorialState.Sequence0;
	Camera hudCamera;

	TutorialPlayer player;
	GameObject playerBody;

	GameObject movementMarker;
	/// <summary>
	/// HandLocation0..4, where the pointing hand and movement marker are placed; 3 and 4 are the
	/// start and end of the demonstrated attack path in DrawSeq.
	/// </summary>
	GameObject [] handMarkers;
	readonly int numHandMarkers = 5;

	/// <summary>
	/// TutorialTrigger0..3: the player walks into 0 and 1, is auto-walked to 2, and trigger 3 is
	/// both where enemy 1 heads and where the player is later sent.
	/// </summary>
	TutorialTrigger[] tutorialTriggers;
	readonly int numTriggers = 4;

	/// <summary>
	/// TutorialEnemy0..14: 0 is the shuriken target, 1 the path-drawing target, 2-6 the group for
	/// the special attack and 7-14 the final wave.
	/// </summary>
	GameObject[] enemies;
	readonly int numEnemies = 15;

	/// <summary>
	/// HUDLocation0..3, where hudHand points; each index pairs with the HUDGlow of the same index,
	/// which is why hudGlows is also sized by numHUDMarkers.
	/// </summary>
	GameObject[] hudMarkers;
	readonly int numHUDMarkers = 4;

	/// <summary>
	/// TouchDisabler0..2, switched off as steps unlock input; all three are cleared for the final
	/// wave.
	/// </summary>
	GameObject[] touchDisablers;
	readonly int numDisablers = 3;

	GameObject[] hudGlows;

    AudioSource effectAudio;

	/// <summary>
	/// Set true by SetDialog when a line has more to follow; HideDialog and Start are the only
	/// places it is cleared.
	/// </summary>
	public bool toContinue = false;

	// Use this for initialization
	void Start ( )
	{
		// Audio starts muted; Sequence0 restores both volumes after its two-second wait.
		Application.targetFrameRate = -1;
		AudioManager.Instance.Init ( );
		AudioManager.Instance.SetVolume ( 0.0f );
	    effectAudio = GameObject.Find ( "AudioEffect" ).GetComponent<AudioSource> ( );
		effectAudio.volume = 0.0f;

		speechBubble = GameObject.Find ( "GameplayObject" ).GetComponent<SpeechBubble>();
		shinjiOverlay = GameObject.Find ( "ShinjiTutorialOverlay" );
		gameHand = GameObject.Find ( "GameHand" );
		// Trail time 0 means the hand leaves no trail while it only points; DrawSeq raises it to
		// 0.5 while showing the attack path.
		gameHand.GetComponent<TrailRenderer>().renderer.material.SetColor ( "_EmisColor", Color.red );
		gameHand.GetComponent<TrailRenderer>().time = 0.0f;
		handModel = GameObject.Find ( "GameHand/NinjaHand" );
		hudHand = GameObject.Find ( "HUDHand" );
		continueText = GameObject.Find ( "TextLine4" ).GetComponent<TextMesh>();

		player = GameObject.Find ( "Player" ).GetComponent<TutorialPlayer>();
		movementMarker = GameObject.Find ( "MovementMarker" );
		playerBody = GameObject.Find ( "Player/PhysicsBody" );
		// Scene objects are found by name plus index, so each numbered object must exist;
		// GameObject.Find returns null otherwise and the later uses throw.
		handMarkers = new GameObject[numHandMarkers];
		for ( int i = 0; i < numHandMarkers; ++i )
		{
			handMarkers[i] = GameObject.Find ( "HandLocation" + i );
		}

		tutorialTriggers = new TutorialTrigger[numTriggers];
		for ( int i = 0; i < numTriggers; ++i )
		{
			tutorialTriggers[i] = GameObject.Find ( "TutorialTrigger" + i ).GetComponent< TutorialTrigger >();
		}

		enemies = new GameObject[numEnemies];
		for ( int i = 0; i < numEnemies; ++i )
		{
			enemies[i] = GameObject.Find ( "TutorialEnemy" + i );
		}

		hudMarkers = new GameObject[numHUDMarkers];
		for ( int i = 0; i < numHUDMarkers; ++i )
		{
			hudMarkers[i] = GameObject.Find ( "HUDLocation" + i );
		}

		touchDisablers = new GameObject[numDisablers];
		for ( int i = 0; i < numDisablers; ++i )
		{
			touchDisablers[i] = GameObject.Find ( "TouchDisabler" + i );
		}

		hudGlows = new GameObject[numHUDMarkers];
		for ( int i = 0; i < numHUDMarkers; ++i )
		{
			hudGlows[i] = GameObject.Find ( "HUDGlow" + i );
			// Glows stay hidden until a step lights the one matching hudHand's target.
			hudGlows[i].SetActiveRecursively ( false );
		}

		shinjiOverlay.SetActiveRecursively ( false );
		gameHand.SetActiveRecursively ( false );
		hudHand.SetActiveRecursively ( false );
		movementMarker.SetActiveRecursively ( false );

		toContinue = false;

		state = TutorialState.Sequence0;
		hudCamera = GameObject.Find ( "HUD/HUDCam" ).camera;

		// Started as an enumerator rather than by name, so StopCoroutine(string) cannot stop it.
		StartCoroutine ( Sequence0 ( ) );
	}

	void Update ( )
	{
		// Input is handled before polling, so a tap and a scene event in the same frame are
		// processed in that order.
		HandleInput();
		UpdateTutorial();
	}

	void UpdateTutorial ( )
	{
		bool enemiesDead = true;

		switch ( state )
		{
			case TutorialState.Sequence1:
			{

				// Walking into trigger 0 ends the movement step; the hand and marker move to the
				// next spot and the first touch blocker is removed.
				if ( tutorialTriggers[ 0 ].InRange ( playerBody.transform.position )  )
				{
					state = TutorialState.Sequence2;
					gameHand.transform.position = handMarkers[ 1 ].transform.position;

					movementMarker.transform.position = handMarkers[ 1 ].transform.position + Vector3.up;

					touchDisablers[ 0 ].SetActiveRecursively ( false );
				}
			}
			break;

			case TutorialState.Sequence2:
			{
				// Reaching trigger 1 starts the shuriken lesson: a looping eating sound plays, the
				// player is walked to trigger 2 and the hand points at marker 2.
				if ( tutorialTriggers[ 1 ].InRange ( playerBody.transform.position ) )
				{
					state = TutorialState.Sequence3;

					SetDialog ( 2, false );

					effectAudio.clip = AudioAssets.Instance.GetClip ( AudioAssets.ZOMBIEEATING3 );
					effectAudio.loop = true;
					effectAudio.Play ( );

					player.AllowControl ( false, true, false, false );
					player.MoveTo ( tutorialTriggers[2].transform.position );

					gameHand.transform.position = handMarkers[ 2 ].transform.position;

					movementMarker.SetActiveRecursively ( false );
				}

			}
			break;

			case TutorialState.Sequence3:
			{
				// Enemy 0's death closes the lesson; PressSeq can be stopped here because
				// ProcessInput started it by name.
				if ( !enemies[0].GetComponent< TutorialEnemy >().IsAlive() )
				{
					state = TutorialState.Sequence4;
					gameHand.SetActiveRecursively ( false );
					StopCoroutine ( "PressSeq" );
					SetDialog ( 3, true );

					effectAudio.Stop ( );

					hudHand.transform.position = hudMarkers[ 0 ].transform.position;
					hudHand.SetActiveRecursively ( true );
					hudGlows[ 0 ].SetActiveRecursively ( true );
				}
			}
			break;

			case TutorialState.Sequence6:
			{
				// 9.0 is 3 squared: enemy 1 counts as arrived once its body is within 3 units of
				// trigger 3, compared as squared distance to avoid a square root.
				if ( Vector3.SqrMagnitude ( enemies[ 1 ].GetComponent< TutorialEnemy >().PhysicsBody().transform.position -  tutorialTriggers[3].transform.position ) < 9.0f )
				{
					state = TutorialState.Sequence7;
					enemies[1].GetComponent< TutorialEnemy >().Feed();

					effectAudio.clip = AudioAssets.Instance.GetClip ( AudioAssets.ZOMBIEEATING2 );
					effectAudio.loop = true;
					effectAudio.Play ( );

					// DrawSeq repeats the path-drawing demonstration until enemy 1 dies.
					StartCoroutine ( "DrawSeq" );
					touchDisablers[1].SetActiveRecursively ( false );

					player.AllowControl ( true, false, true, false );
				}
			}
			break;

			case TutorialState.Sequence7:
			{
				if ( !enemies[1].GetComponent< TutorialEnemy >().IsAlive() )
				{
					state = TutorialState.Sequence8;

					if ( gameHand.active )
					{
						// Cancels the tween DrawSeq started under the name "hand draw" before the
						// coroutine itself is stopped.
						iTween.StopByName ( gameHand, "hand draw" );
					}

					StopCoroutine ( "DrawSeq" );
					// Trail time goes back to 0 so no trail shows when the hand is reused later.
					gameHand.GetComponent<TrailRenderer>().time = 0.0f;
					gameHand.SetActiveRecursively ( false );

					touchDisablers[0].SetActiveRecursively ( true );

					effectAudio.Stop ( );

					SetDialog ( 5, true );

					hudHand.transform.position = hudMarkers[ 1 ].transform.position;
					hudHand.SetActiveRecursively ( true );
					hudGlows[ 1 ].SetActiveRecursively ( true );
				}
			}
			break;

			case TutorialState.Sequence9:
			{
				// Waits for the auto-walk to trigger 3, begun by the tap that entered Sequence9,
				// and then shows the double-tap hint.
				if ( tutorialTriggers[3].InRange ( playerBody.transform.position ) )
				{
					state = TutorialState.Sequence10;

					gameHand.transform.position = handMarkers[ 2 ].transform.position;
					gameHand.SetActiveRecursively ( true );
					StartCoroutine ( "DoublePressSeq" );
				}
			}
			break;

			case TutorialState.Sequence10:
			{
				enemiesDead = true;
				// Enemies 2-6 are the group activated when Sequence9 began; all five must be dead.
				for ( int i = 2; i < 7; ++i )
				{
					if ( enemies[i].GetComponent< TutorialEnemy >().IsAlive() )
					{
						enemiesDead = false;
					}
				}
				
				if ( enemiesDead )
				{
					state = TutorialState.Sequence11;
					StopCoroutine ( "DoublePressSeq" );
					gameHand.SetActiveRecursively ( false );

					hudHand.transform.position = hudMarkers[ 3 ].transform.position;
					hudHand.SetActiveRecursively ( true );
					hudGlows[ 3 ].SetActiveRecursively ( true );

					SetDialog ( 10, true );
				}
			}
			break;

			case TutorialState.Sequence12:
			{
				enemiesDead = true;
				// Final wave 7-14: enemies already deactivated at the end of their Despawn are
				// skipped, and every active one must no longer be alive.
				for ( int i = 7; i < numEnemies; ++i )
				{
					if ( !enemies[i].active )
					{
						continue;
					}
					if ( enemies[i].GetComponent< TutorialEnemy >().IsAlive() )
					{
						enemiesDead = false;
					}
				}

				if ( enemiesDead )
				{
					state = TutorialState.Sequence13;
					SetDialog ( 12, true );
				}
			}
			break;

			default:
			{
			}
			break;
		}
	}

	void HandleInput()
	{
		// Only a single touch that has just begun and whose ray from the HUD camera hits the
		// HUDSlots layer counts as a tap; 1 << layer turns the layer index into a mask.
		if ( Input.touchCount == 1 && Physics.Raycast ( hudCamera.ScreenPointToRay ( Input.touches[ 0 ].position ), Mathf.Infinity, 1 << LayerMask.NameToLayer ( "HUDSlots" ) ) &&  Input.touches[ 0 ].phase == TouchPhase.Began )
		{
			ProcessInput();
		}
	}

	void ProcessInput ( )
	{
		switch ( state )
		{
			case TutorialState.Sequence0:
			{
				// The first tap dismisses the intro and starts the movement lesson with the
				// looping press animation.
				state = TutorialState.Sequence1;
				HideDialog();

				SetDialog ( 1, false );

				player.AllowControl ( true, false, false, false );

				gameHand.transform.position = handMarkers[ 0 ].transform.position;

				movementMarker.transform.position = handMarkers[ 0 ].transform.position + Vector3.up;
				movementMarker.SetActiveRecursively ( true );
				gameHand.SetActiveRecursively ( true );

				StartCoroutine ( "PressSeq" );
			}
			break;

			case TutorialState.Sequence4:
			{
				// Goes straight to Sequence6, whose check in UpdateTutorial waits for enemy 1,
				// activated here, to reach trigger 3.
				state = TutorialState.Sequence6;
				HideDialog();

				hudHand.SetActiveRecursively ( false );
				hudGlows[ 0 ].SetActiveRecursively ( false );

				player.AllowControl ( true, false, false, false );

				enemies[ 1 ].SetActiveRecursively ( true );
				enemies[1].GetComponent< TutorialEnemy >().MoveTo ( tutorialTriggers[3].transform.position );

				SetDialog ( 4, false );
			}
			break;

			case TutorialState.Sequence8:
			{
				if ( currentText < 8 )
				{
					NextDialog ( true );
				}
				else
				{
					state = TutorialState.Sequence9;
					NextDialog ( false );

					hudHand.SetActiveRecursively ( false );
					hudGlows[ 2 ].SetActiveRecursively ( false );

					GameObject.Find ( "DeadVillager" ).SetActiveRecursively ( false );

					player.AllowControl ( false, false, false, true );
					player.MoveTo ( tutorialTriggers[3].transform.position );

					for ( int i = 2; i < 7; ++i )
					{
						enemies[i].SetActiveRecursively ( true );
					}

					// The five enemies get a 0.5 s delay after appearing before they attack.
					StartCoroutine ( DelayedAttack ( 2, 7 ) );
				}

				if ( currentText == 8 )
				{
					hudHand.transform.position = hudMarkers[ 2 ].transform.position;
					hudGlows[ 2 ].SetActiveRecursively ( true );
					hudGlows[ 1 ].SetActiveRecursively ( false );
				}
			}
			break;

			case TutorialState.Sequence11:
			{
				if ( currentText == 10 )
				{
					NextDialog ( true );
				}
				else
				{
					state = TutorialState.Sequence12;

					player.AllowControl ( true, true, true, true );

					HideDialog();

					hudHand.SetActiveRecursively ( false );
					hudGlows[ 3 ].SetActiveRecursively ( false );

					for ( int i = 7; i < numEnemies; ++i )
					{
						enemies[i].SetActiveRecursively ( true );
					}

					for ( int i = 0; i < numDisablers; ++i )
					{
						touchDisablers[i].SetActiveRecursively ( false );
					}

					StartCoroutine ( DelayedAttack ( 7, numEnemies ) );
				}
			}
			break;

			case TutorialState.Sequence13:
			{
				LevelTrigger.TriggerGameplayOver ( true, false, false );
				enabled = false;
			}
			break;
			
			default:
			{
			}
			break;
		}
	}

	/// <summary>
	/// When currentText is already the last index, nothing changes.
	/// </summary>
	public void NextDialog ( bool hasMore )
	{
		if ( currentText < shinjiTexts.Length - 1 )
		{
			SetDialog ( currentText + 1, hasMore );
		}
	}

	void ShowContinue()
	{
		// Stopping first ensures only one blinking prompt coroutine runs at a time.
		HideContinue();

		StartCoroutine ( "ContinueSeq" );
	}

	/// <summary>
	/// Shows line index in the bubble and records it in currentText. With hasMore it sets
	/// toContinue and starts the blinking prompt; without it, the prompt is only hidden and
	/// toContinue keeps its value.
	/// </summary>
	void SetDialog ( int index, bool hasMore )
	{
		shinjiOverlay.SetActiveRecursively ( true );
		speechBubble.SetText ( shinjiTexts[ index ] );
		currentText = index;

	    AudioManager.Instance.PlayAudio ( AudioAssets.CANCEL );

		if ( hasMore )
		{
			toContinue = hasMore;
			ShowContinue();
		}
		else
		{
			HideContinue();
		}
	}

	void HideDialog()
	{
		toContinue = false;
		HideContinue();
		shinjiOverlay.SetActiveRecursively ( false );
	}

	void HideContinue()
	{
		// Stopping alone would leave the last text written by ContinueSeq on screen, so the text
		// is also blanked.
		StopCoroutine ( "ContinueSeq" );
		continueText.text = "";
	}

	/// <summary>
	/// Waits 0.5 s, then sets each enemy in the half-open range [start, end) attacking; for
	/// example, (2, 7) covers enemies 2 through 6.
	/// </summary>
	IEnumerator DelayedAttack ( int start, int end )
	{
		yield return new WaitForSeconds ( 0.5f );
		for ( int i = start; i < end; ++i )
		{
			enemies[i].GetComponent< TutorialEnemy >().Attack();
		}
	}

	/// <summary>
	/// Alternates the two texts every 0.5 s, giving a one-second blink cycle, until HideContinue
	/// stops it.
	/// </summary>
	IEnumerator ContinueSeq ( )
	{
		while ( true )
		{
			continueText.text = "CONT";
			yield return new WaitForSeconds ( 0.5f );
			continueText.text = "CONT>";
			yield return new WaitForSeconds ( 0.5f );
		}
	}

	/// <summary>
	/// Loops press then release on the hand model, pausing 1 s after each release.
	/// </summary>
	IEnumerator PressSeq ( )
	{
		while ( true )
		{
			handModel.animation.Play ( "Press" );
			// Waits on the clip's length plus padding.
			yield return new WaitForSeconds ( ( handModel.animation[ "Press" ].length + 0.5f ) );
			handModel.animation.CrossFade ( "Release" );
			yield return new WaitForSeconds ( ( handModel.animation[ "Release" ].length + 1.0f ) );
		}
	}

	/// <summary>
	/// Plays two press-release pairs at 1.5x speed, 0.5 s apart, then pauses 1 s before repeating,
	/// to demonstrate a double tap.
	/// </summary>
	IEnumerator DoublePressSeq ( )
	{
		while ( true )
		{
			handModel.animation[ "Pressed" ].speed = 1.5f;
			handModel.animation[ "Release" ].speed = 1.5f;
			handModel.animation.Play ( "Pressed" );
			yield return new WaitForSeconds ( handModel.animation[ "Pressed" ].length );
			handModel.animation.CrossFade ( "Release" );
			yield return new WaitForSeconds ( handModel.animation[ "Release" ].length + 0.5f );
			handModel.animation.Play ( "Pressed" );
			yield return new WaitForSeconds ( handModel.animation[ "Pressed" ].length );
			handModel.animation.CrossFade ( "Release" );
			yield return new WaitForSeconds ( handModel.animation[ "Release" ].length + 1.0f );
		}
	}
	/// <summary>
	/// After 2 s, it hides every enemy except 0, unmutes audio, shows the intro line with its
	/// continue prompt and takes control away from the player.
	/// </summary>
	IEnumerator Sequence0()
	{
		yield return new WaitForSeconds ( 2.0f );

		for ( int i = 1; i < numEnemies; ++i )
		{
			enemies[i].SetActiveRecursively ( false );
		}

		AudioManager.Instance.SetVolume ( 1.0f );
		effectAudio.volume = 1.0f;
		SetDialog ( 0, true );
		player.AllowControl ( false, false, false, false );
	}

	/// <summary>
	/// Each 1.5 s cycle puts the hand at marker 3 with a 0.5 s trail, slides it linearly to marker
	/// 4 over 1 s and then turns the trail off; the move is named so Sequence7 can cancel it.
	/// </summary>
	IEnumerator DrawSeq ( )
	{
		while ( true )
		{
			gameHand.transform.position = handMarkers[ 3 ].transform.position;
			gameHand.GetComponent< TrailRenderer > ().time = 0.5f;
			gameHand.SetActiveRecursively ( true);

			handModel.animation.Play ( "Press" );
			iTween.MoveTo ( gameHand, iTween.Hash ( "position" , handMarkers[ 4 ].transform.position , "movetopath" , false , "time" , 1.0f , "easetype" , iTween.EaseType.linear, "name", "hand draw" ) );
			yield return new WaitForSeconds ( 1.5f );
			gameHand.GetComponent< TrailRenderer > ().time = 0.0f;
			gameHand.SetActiveRecursively ( false);
		}
	}
}
