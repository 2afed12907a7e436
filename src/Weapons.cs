/*
 * Runs the player's weapon handling on a touch HUD, with keyboard and mouse input as well when
 * debug is on. Start lays out the on-screen buttons and saves the walk speed and gun bobbing, and
 * later code restores these saved values. Update turns input into state flags. Setting canFire to
 * false starts the ChangeWeapon coroutine, and held fire casts one ray per shot against the hit
 * enemies. DoADS, DashON and DashOFF share the speed and sensitivity fields, so they must agree on
 * which of them overrides the other. GetGunStatus copies the current Gun's stats into this object
 * at start and after each weapon change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Expects to sit on a camera object whose parent carries WalkSound, FirstPersonControl2 and, in
/// debug, MouseLook and CharacterMotor.
/// </summary>
public class Weapons : MonoBehaviour {

	/// <summary>
	/// When true, Update also reads keyboard and mouse input, and sensitivity and speed changes are
	/// mirrored onto MouseLook and CharacterMotor. Touch input is handled either way.
	/// </summary>
	public	bool	debug	= true;
	//デバッグ(デモ)用モードをオンにしている
	//debugモードを消去せずエクスポートすると売れなくなるので
	//真の値になってたら注意

	private	int	mask	= -2561;
	//マスク：レイが何に当たるかを選択
	//レイは９層、１１層では当たらない
	//レイを当てたくない層を指定するには以下のように
	//=	~(1 << レイを当てたくない層番号	|	1 << レイを当てたくない層番号	...)



	private FPSTouchPad	rotate4FPS;
	//タッチパッドで移動
	//FPSTouchPadの情報を取得するのに使用する

	public GameObject	touchiPadObj;
	//タッチパッドで移動で使う変数を持っているオブジェクト
	//InspectorでFPSTouchPadを持つオブジェクトを設定

	private WalkSound	walkSound;
	//足音が出るようにする
	//WalkSoundの情報を取得するのに使用する

	private FirstPersonControl2	FPSCtrl;



	/// <summary>
	/// Walk, dash and bobbing values here are applied by DoADS, DashON and DashOFF. They are not
	/// read from the Gun.
	/// </summary>
	public float ADSWalkSpeed											= 2;
	//ADS中の歩く速さ

	public float dashSpeed												= 12;
	//ダッシュしたときの速さ

	public float dashBobbingSpeed										= 0.6f;
	//銃が揺れる速さ

	public float dashBobbingAmount										= 0.02f;
	//銃が揺れる距離


	private float	ADSDefWalkSpeed;
	//通常時の歩く速さを保存しておく変数

	private float	bobbingSpeed;
	//銃が揺れる速さを保存しておく変数

	private float	bobbingAmount;
	//銃が揺れる距離を保存しておく変数

	public float	sensitivityDef										= 22.5f;
	//視線移動やタッチパッドによる移動速度



	//****************************************************************
	//　変数　|　銃の種類によって決まるので
	//　　　　|　Gunから取得
	//****************************************************************

	private float	sensitivityADS										= 7.5f;
	//視線移動やタッチパッドによる移動速度（ADS時）


	public bool	ADS;
	//ADS(エイム)中かどうか

	public Vector3	ADSPos;
	//スコープをのぞいた時の銃の場所
	//エイム中の位置を決めるためにあるので、
	//弾の発射位置は別に用意しているので注意

	public float	ADSFOV;
	//スコープをのぞいた時の視野角

	public float	ADSSpeed											= 1;
	//カメラが切り替わる速さ


	public bool	aimAssist;
	//オートエイム機能

	public Transform	target;
	//ターゲットを取る


	public bool	knife;
	//格闘中かどうか

	public float	damage												= 10;
	//攻撃力

	public float	lockOnDamage										= 1;
	//注視時の攻撃力

	public float	recoil;
	//弾のズレ

	public float	fireRate											= 0.25f;
	//装填速度

	public int	oneShotValue											= 1;
	//１発で指定の弾を打ち出す値

	public float	range												= 1000;
	//攻撃を与えることができる距離

	private float	nextFire;
	//射撃用クールタイムの保管用



	//****************************************************************
	//　プレハブ | ゲーム内でインスタンスするオブジェクト
	//****************************************************************

	public GameObject	soundReportPrefab;
	//発砲音のプレハブ

	public GameObject	sparksPrefab;
	//弾が当たった時に出る火花

	public GameObject	bloodPrefab;
	//敵に弾を当てたときに出る血


	//****************************************************************
	//　プレハブ終わり
	//****************************************************************


	//****************************************************************
	//　変数　|　それぞれの武器をインスペクターで設定する
	//****************************************************************

	public GameObject	weaponsBase;
	//武器のベースとなる回転オブジェクトの情報


	public GameObject	weaponsCamera;
	//武器カメラの情報


	public GameObject[]	weapons;
	//武器の情報


	public int	nowWeapon;
	//今持っている武器の番号

	public bool	canFire													= true;
	//射撃可能状態かどうか

	public int	weaponDir												= 1;
	//武器を持ち替えるために武器ベースが反転する方向


	public bool	mag														= true;
	//銃に残弾があるかどうか

	//****************************************************************
	//　変数終わり
	//****************************************************************



	//****************************************************************
	//　さらに変数　|　画面上のボタン
	//****************************************************************

	public GUITexture	fireButton;
	//射撃ボタン

	public GUIText	changeButton;
	//持ち替えボタン用テキスト

	public GUITexture	reloadButton;
	//装填ボタン

	public GUITexture	ADSBotton;
	//ADSへ切り替え

	public GUITexture	dashButton;
	//ダッシュへ切り替え

	public GUITexture	reticle;
	//照準器

	public GUITexture	ammoTextBox;
	//弾数が出るテキストボックス

	public GUITexture	HPTextBox;
	//HPが出るテキストボックス


	//****************************************************************
	//　さらに変数終わり
	//****************************************************************



	//****************************************************************
	//　さらにさらに変数　|　デバッグ用
	//****************************************************************

	public GameObject	tester;

	//****************************************************************
	//　さらにさらに変数終わり
	//****************************************************************



	//****************************************************************
	//　状態を表す変数
	//****************************************************************

	public bool	beganFire;
	//射撃ボタンを押し始めたとき真になる

	public bool	firing;
	//射撃中かどうか

	public bool	reloading;
	//装填中かどうか

	public bool	beganDash;
	//ダッシュボタンを押し始めたとき真になる

	public bool	dashing;
	//ダッシュ中かどうか

	public bool	changing;
	//武器を持ち替えているかどうか

	//****************************************************************
	//　変数ここまで
	//****************************************************************


	private Transform	myTransform;
	//このオブジェクトの情報


	public void	Start()	{						//開始メソッド
//**********武器のUI画像表示位置**********
		int	screenWidth														=
		Screen	.width;

		int	screenHeight													=
		Screen	.height;


		// All sizes are derived from screen height so the buttons keep their proportions. The int
		// divisions truncate. For a height of 1080 the fire button sits at screenWidth minus
		// (54+216+180+216) = screenWidth-666 and is 216 pixels square.
		fireButton	.pixelInset												=
	new Rect(screenWidth- ((screenHeight/20)+(screenHeight/5)+(screenHeight/6)+(screenHeight/5)),0,screenHeight/5,screenHeight/5);

		ADSBotton	.pixelInset												=
	new Rect(screenWidth- (screenHeight/5),screenHeight/3-screenHeight/20,screenHeight/5,screenHeight/5);

		// screenHeight/1.3f is float division. At a height of 1080 the offset is 54+830.77, about
		// 884.8 pixels from the right edge.
		dashButton	.pixelInset												=
	new Rect(screenWidth- ((screenHeight/20)+(screenHeight/1.3f)),0,screenHeight/5,screenHeight/5);

		reloadButton.pixelInset												=
	new Rect(screenWidth- (screenHeight/5),screenHeight- ((screenHeight/5)+(screenHeight/30)+(screenHeight/30)+(screenHeight/12.5f)),screenHeight/5,screenHeight/5);

		// The negative offset of half the width centres the square reticle on the GUITexture's own
		// anchor point.
		reticle		.pixelInset												=
	//以下アセットの画像比率が変わったらくずれますので悪しからず
	new Rect(-screenWidth/28,-screenWidth/28,screenWidth/14,screenWidth/14);

		// Height is a fixed fraction of the width, so the box keeps its aspect ratio at any
		// resolution.
		ammoTextBox	.pixelInset												=
	//HPと弾数の表示場所を変えたいならば以下の場所を変えてください
	new Rect(screenWidth- (screenHeight/2),screenHeight- screenHeight/8- screenHeight/52.5f,(screenHeight/2),(screenHeight/2)*0.2827381f);

		HPTextBox	.pixelInset												=
	//HPと弾数の表示場所を変えたいならば以下の場所を変えてください
	new Rect(0,screenHeight- screenHeight/8- screenHeight/52.5f,(screenHeight/2),(screenHeight/2)*0.2827381f);



		// Cached because the firing loop reads and rewrites this transform's rotation many times
		// per shot.
		myTransform																= transform;

		rotate4FPS																= touchiPadObj	.GetComponent<FPSTouchPad>();
		//タッチパッドで移動
		//コンポーネントの取得

		walkSound																= myTransform	.parent	.GetComponent<WalkSound>();
		//足音が出るようにする
		//コンポーネントの取得
		FPSCtrl																	= myTransform	.parent	.GetComponent<FirstPersonControl2>();
		//FPSプレイヤーコントローラーの情報をゲットする

		if(debug)	{
			// The parent and this object each carry a MouseLook, so both are set. A divisor of 17
			// gives, for example, 22.5/17 ≈ 1.32.
			myTransform	.parent	.GetComponent<MouseLook>().sensitivityX		= sensitivityDef/17;
			myTransform	.parent	.GetComponent<MouseLook>().sensitivityY		= sensitivityDef/17;
			GetComponent<MouseLook>().sensitivityX								= sensitivityDef/17;
			GetComponent<MouseLook>().sensitivityY								= sensitivityDef/17;
			//視野移動の移動速度を指定する
		}

		// At this point sensitivityDef still holds the Inspector value, because GetGunStatus has
		// not yet overwritten it with the Gun's value.
		rotate4FPS.sensitivity													= sensitivityDef;
		//タッチパッドでの視野移動の移動速度を指定する

		bobbingSpeed															= walkSound.bobbingSpeed;

		// The bobbing and forward speed are captured before any dash or ADS changes them. DashOFF
		// and the ADS exit restore exactly these numbers.
		bobbingAmount															= walkSound.bobbingAmount;

		ADSDefWalkSpeed															= FPSCtrl.forwardSpeed;



		// Every weapon is deactivated first, so only the primary from WeaponRack is active
		// afterwards.
		for(int i = 0; i < weapons.Length; i++)
		weapons[i].SetActive(false);
		//武器オブジェクトの使用を停止する


		weapons[WeaponRack.priWep].SetActive(true);
		//最初の武器の使用を始める
		nowWeapon	= WeaponRack.priWep;
		//現在使用している武器をプライマリーウェポン（主兵器）にする

		GetGunStatus();
		//銃の性能を指定
	}

	/// <summary>
	/// Input is gathered into flags first, and the firing block at the end acts on them within the
	/// same frame.
	/// </summary>
	public void	Update()	{				//更新メソッド

		// Switch inputs only clear canFire and disable DampingChild. This check starts the actual
		// switch, and changing stops a second coroutine from starting while one runs.
		if(!canFire&&!changing)
		StartCoroutine(ChangeWeapon());
		//武器の持ち替え
		//射撃不能状態になったら持ち替える


		if(debug)	{
			if(Input	.GetKeyDown("c"))	{
//**********スクリーンショット用**********
				Application	.CaptureScreenshot("screenshot.png");
			}



			// The report sound plays only on the press frame. Holding the button keeps firing true
			// without repeating this sound.
			if(Input	.GetMouseButtonDown(0)&&!dashing)
			Instantiate(soundReportPrefab, myTransform.position,Quaternion.identity);
			//発砲音プレハブを、自身の位置、ゼロ回転で生成

			if(Input	.GetMouseButton(0)&&!dashing)
			//左クリックを押されたとき
			//デバッグ用

			firing															= true;

			else
			firing															= false;
			//射撃中か否か



			if(Input	.GetKeyDown("left shift"))	{
			//左シフトを押されたとき
			//デバッグ用
				if(!dashing)
				DashON();
				//ダッシュ状態への切り替えメソッド


				dashing														= true;
				//ダッシュ中にする

				if(ADS)
				StartCoroutine(DoADS());
				//ADS中はADSをやめる
			}


			// Releasing shift always calls DashOFF, even when no dash was started.
			if(Input	.GetKeyUp("left shift"))	{
			//左シフトを離されたとき
			//デバッグ用

				DashOFF();
				//ダッシュ状態を解除するメソッド

				dashing	= false;
				//ダッシュ中か否か
			}



			// Right click toggles ADS. A press while already aiming runs the exit branch of DoADS.
			if(Input	.GetMouseButtonDown(1)&&canFire&&!reloading&&!firing&&!dashing)
			StartCoroutine(DoADS());


			//武器の持ち替えを入力

			if(Input	.GetKeyDown("e")&&!reloading&&!firing)	{
//**********武器持ち替え機能**********

				canFire = false;
				//射撃不能にする


				if(ADS)	StartCoroutine(DoADS());
				//ADS中ならADSを解除する

				weaponsBase.GetComponent<DampingChild>().enabled	= false;
				//武器ベースにアタッチしたDampingChildを一時停止

			}

			else if(Input	.GetKeyDown("r")&&!reloading&&!firing)	{
//**********リロード機能**********
//→「装填(そうてん)」と表記されていることもあります

				reloading														= true;

				// The reload itself is left to the weapon's Reload receiver. Any ADS is cancelled
				// so reloading happens from the hip.
				if(ADS)	StartCoroutine(DoADS());
				//ADS中にリロードしたならばADSを解除する


				weapons[nowWeapon]	.SendMessage("Reload");

			}

		}



		// Each touch is hit-tested against every button. The flags are then set per touch, so the
		// last touch processed in a frame decides firing and dashing.
		foreach(Touch t in Input.touches)	{
			bool	hittedFire		= fireButton	.HitTest(t.position);
			bool	hittedAmmo		= ammoTextBox	.HitTest(t.position);
			bool	hittedReload	= reloadButton	.HitTest(t.position);
			bool	hittedADS		= ADSBotton		.HitTest(t.position);
			bool	hittedDash		= dashButton	.HitTest(t.position);



			// Only the first frame of a touch chooses an action. The chain is exclusive, so the
			// ammo box, which doubles as the switch button, wins over the other buttons.
			if(t.phase == TouchPhase.Began)	{
			//タッチが始まったとき



				if(hittedAmmo && !reloading&&!firing)	{
//**********武器持ち替え機能**********

					canFire = false;
					//射撃不能にする


					if(ADS)	StartCoroutine(DoADS());
					//ADS中ならADSを解除する

					weaponsBase.GetComponent<DampingChild>().enabled	= false;
					//武器ベースにアタッチしたDampingChildを一時停止

				}

				else if(hittedReload)	{ //リロード機能
					// Unlike the keyboard path, touch reload also requires canFire, so it is
					// ignored during a weapon switch.
					if(canFire && !reloading &&!firing)	{
						reloading												= true;

						if(ADS)	StartCoroutine(DoADS());
//ADS中にリロードしたならばADSを解除する

						weapons[nowWeapon]	.SendMessage("Reload");
					}
				}

				else if(hittedADS)	{		//ADS切替機能
					if(canFire && !reloading &&!firing && !dashing) {
						StartCoroutine(DoADS());
					}
				}

				else if(hittedFire)	{		//射撃機能
//ボタンを押したとき、左クリック相当

					beganFire													= true;
					//押し続け射撃機能に参加させる

					Instantiate(soundReportPrefab, myTransform.position, Quaternion.identity);
					//自身の位置で発砲音プレハブを無回転（ゼロ度）で生成
				}

				else	{
					// A touch that begins off the fire button clears beganFire. It sets beganDash
					// only if it landed on the dash button.
					beganFire													= false;

					if(hittedDash)
					beganDash													= true;
					//ダッシュ機能に参加させる

					else
					beganDash													= false;
				}
			}



			// Holding keeps firing true only while the finger stays over the fire button. Any
			// other phase, such as Ended or Canceled, stops firing.
			if(beganFire||firing)	{       //射撃ボタンを、押し続けたとき
				if(t.phase == TouchPhase.Moved
				||t.phase == TouchPhase.Stationary)	{
					if(hittedFire)	firing = true;
					//押し続けている間は射撃機能を使える
				}

				else	{
					// A touch that slides off the button without lifting leaves firing unchanged.
					// Only a non-moving, non-stationary phase reaches this line.
					firing = false;
				}
			}

			else if(beganDash||dashing)	{       //ダッシュボタンを、押し続けたとき
				if(t.phase == TouchPhase.Moved
				||t.phase == TouchPhase.Stationary)	{
					if(hittedDash)	{

						if(!dashing)
						DashON();
						//ダッシュ状態への切り替えメソッド


						dashing													= true;
						//ダッシュ中にする

						if(ADS && weaponsBase.GetComponent<DampingChild>().ADS)
						StartCoroutine(DoADS());
						//ADS中はADSをやめる
					}
				}

				else	{
					// Lifting the finger (any phase other than Moved or Stationary) ends the dash.
					DashOFF();
					//ダッシュ状態を解除するメソッド

					dashing														= false;

				}

			}

		}



		// The cooldown limits shots to one per fireRate. With 0.25 that is at most four volleys
		// per second, and never more than one per frame.
		if(firing&&Time.time > nextFire&&canFire&&!reloading)	{
//ゲーム開始からの現在経過時間がnextFireを超えているならば射撃して良いので次に射撃可能になるまでの装填時間を設定する
//射撃可能状態である
//リロードが押されていない状態である

//**********射撃機能**********
			nextFire = Time.time + fireRate;
			//次に射撃可能になるまでの射撃用クールタイムを設定

			weapons[nowWeapon]	.SendMessage("Shot");
			//射撃した時のメソッド

			for(int i	= 1;i <= oneShotValue;i++)	{
				// Each pellet starts from the saved aim, which is restored after the raycast, so
				// recoil offsets do not accumulate across pellets.
				Vector3	buf		= myTransform.localEulerAngles;


				// Aim assist turns the camera onto the target before recoil is added, so recoil
				// scatters shots around the target.
				if(aimAssist && target)
				myTransform.LookAt(target);
				//オートエイム機能


				myTransform.localEulerAngles =	myTransform.localEulerAngles +
new Vector3(Random.Range(-recoil, recoil),
		Random.Range(-recoil, recoil),
		Random.Range(-recoil, recoil)
		);

				//弾のズレで弾の着弾点を変える↑

				RaycastHit	hit;

			//レイキャスト
			if (Physics.Raycast(transform.position,
								transform.forward,
								out hit,
								Mathf.Infinity,
								mask)
								&& mag
								)	{
			//命中した対象に

				Vector3	hitPoint	= hit.point;
				// Hit effects change damage in place, so the weapon's base damage is saved here
				// and written back after the hit.
				float	hitDam		=	damage;
				//レイが当たった場所をworldPositionで取得


				float	distance	= Vector3.Distance(myTransform.position, hitPoint);
				//カメラから命中点までの距離

				if(hit.transform.gameObject.tag == "Enemy")	{
//レイで敵に当たったならば

					if(range > distance)	{//攻撃を与えることができる距離よりカメラとの距離が近い場合
							// Inside range the falloff is mild. With range 100 and distance 40 the
							// factor is (100-20)/100 = 0.8, so 10 damage becomes 8. At distance 0
							// the factor is 1.
							damage												*= (range-distance/2)/range;
//**********被攻撃スクリプトの呼び出し**********
							float[]	dmgIndex	= new float[] {damage * lockOnDamage, 0};

							// The receiver gets a two-element float array whose first value is the
							// damage scaled by lockOnDamage. DontRequireReceiver lets the shot hit
							// tagged objects that have no handler.
							hit.transform.gameObject.SendMessage("ApplyDamage", dmgIndex, SendMessageOptions.DontRequireReceiver);
							//数値を投げ渡す



							Debug		.DrawLine(myTransform.position, hit.point + hit.normal, Color.red, 2);

							Instantiate(bloodPrefab, hit.point, myTransform.rotation);
							//生成
					}


					else	{		//攻撃を与えることができる距離よりカメラとの距離が遠い場合

						if(!knife)	{		//射撃機能
							damage												*= 0.5f;

							Instantiate(bloodPrefab, hit.point, myTransform.rotation);
							//生成
						}

						else	{	//格闘のみ
							damage												*= 0;
						}
//**********被攻撃スクリプトの呼び出し**********
						float[]	dmgIndex	= new float[] {damage * lockOnDamage, 0};

						hit.transform.gameObject.SendMessage("ApplyDamage", dmgIndex, SendMessageOptions.DontRequireReceiver);
						//数値を投げ渡す



						Debug		.DrawLine(myTransform.position, hit.point + hit.normal, Color.blue, 2);

					}
					//**********カメラからの距離によるダメージ計算終了**********


					StartCoroutine(ApplyForce(hit.transform.parent.GetComponent<Rigidbody>()));
					//倒れた敵が気持ちよく吹き飛ぶアレ

				}


				else	{
					// Any non-enemy surface gets sparks, but only from guns. Knife misses spawn
					// nothing.
					if(!knife)	{
//レイが敵にあらず、射撃中ならば

						Instantiate(sparksPrefab, hit.point, transform.rotation);
						//生成
					}
				}
				// Restoring the base damage here keeps falloff from compounding over pellets and
				// later shots. ApplyForce reads damage only after its end-of-frame wait, so it
				// sees this restored base value.
				damage														= hitDam;
				//射撃によってダメージ数を変えているのでダメージ数を元に戻す


			}
			//レイキャスト終了


			myTransform.localEulerAngles										= buf;
			//毎回前弾と同じ着弾点からのスタートにするためにリセット


			//****************************************************************
			//　発射機能
			//****************************************************************


			}
		}
	}




	/// <summary>
	/// Pushes the rigidbody away from the player, using the enemy parent's Rigidbody as passed from
	/// the hit. With damage 10 the force magnitude is 300.
	/// </summary>
	public IEnumerator	ApplyForce	(Rigidbody body)	{


//**********気持ちよく吹き飛ぶ機能**********


		yield return new WaitForEndOfFrame();
		//一定の間待つ


		Vector3	direction											=
		body	.transform.position	-	transform.position;
		//FPSプレイヤーと敵との差分の位置を計算

		body	.AddForceAtPosition										(
			direction	.normalized * 30	 * damage,
			transform	.position
			);
		//倒れた敵が気持ちよく吹き飛ぶアレ
		//力・力を加える位置
	}


	/// <summary>
	/// Toggles aiming. Entering moves the weapon base from its rest position toward ADSPos and
	/// narrows both cameras' field of view. Leaving reverses this back to a field of view of 60.
	/// </summary>
	public IEnumerator	DoADS()	{//ADS機能用
		float time	= 0;



		if(!ADS)	{//ADSを開始するならば照準を大きくする

//**********ADS機能**********
			weaponsBase.GetComponent<DampingChild>().ADS	= true;


			// Per-frame steps rarely land exactly on ADSPos, so the loop ends through the snap
			// below. time grows by deltaTime*ADSSpeed, so with ADSSpeed 2 the move takes about
			// half a second.
			while (weaponsBase.transform.localPosition != ADSPos)	{
//武器ベースの座標がADSをした時の座標になるまで以下を実行

				Vector3	basePos							= weaponsBase.transform.localPosition;

				basePos.x								+=
					ADSPos.x * Time.deltaTime * ADSSpeed;

			//武器ベースの位置をADSの位置へそれぞれの軸に(スピードの速さ)を
			//プラスする間繰り返す

				basePos.y								+=
					ADSPos.y * Time.deltaTime * ADSSpeed;

				basePos.z								+=
					ADSPos.z * Time.deltaTime * ADSSpeed;

				weaponsBase.transform.localPosition		= basePos;



				// The field of view moves from 60 toward ADSFOV at the same rate as the position,
				// so both arrive together when time reaches 1.
				weaponsCamera.camera.fieldOfView				+=
					(ADSFOV - 60) * Time.deltaTime * ADSSpeed;

				camera.fieldOfView								+=
					(ADSFOV - 60) * Time.deltaTime * ADSSpeed;
			//ADS画面の視野角

		time							+= Time.deltaTime * ADSSpeed;
				// After one full unit of time everything is snapped to its target. That makes the
				// loop condition equal, and the loop ends on the next check.
				if (time > 1){
					weaponsBase.transform.localPosition			= ADSPos;
					weaponsCamera.camera.fieldOfView			= ADSFOV;
					camera.fieldOfView							= ADSFOV;
				}
				yield return null;
			}




			rotate4FPS.sensitivity											= sensitivityADS;

//**********武器座標移動操作終了後**********

			if (debug) {
				myTransform	.parent	.GetComponent<MouseLook>().sensitivityX= sensitivityADS/15;
				myTransform	.parent	.GetComponent<MouseLook>().sensitivityY= sensitivityADS/15;
				GetComponent<MouseLook>().sensitivityX							= sensitivityADS/15;
				GetComponent<MouseLook>().sensitivityY							= sensitivityADS/15;

				myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxForwardSpeed		= ADSWalkSpeed;
				myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed		= ADSWalkSpeed;
				myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed		= ADSWalkSpeed;
			}

			FPSCtrl.forwardSpeed									= ADSWalkSpeed;
			FPSCtrl.sidestepSpeed									= ADSWalkSpeed;
			FPSCtrl.backwardSpeed									= ADSWalkSpeed;

			walkSound.bobbingSpeed									= 0;

			walkSound.bobbingAmount									= 0;

			ADS						= true;

		}



		else	{		//ADS中ならば照準を小さくする
			weaponsBase.GetComponent<DampingChild>().ADS	= false;


			// While dashing, only the cameras return to 60, and the weapon base position is left
			// alone.
			if(!dashing){
				while (weaponsBase.transform.localPosition != Vector3.zero)	{
					Vector3	basePos									= weaponsBase.transform.localPosition;
					basePos.x										+=
						(-ADSPos.x) * Time.deltaTime * ADSSpeed;
					basePos.y										+=
						(-ADSPos.y) * Time.deltaTime * ADSSpeed;
					basePos.z										+=
						(-ADSPos.z) * Time.deltaTime * ADSSpeed;
					weaponsBase.transform.localPosition				= basePos;



				weaponsCamera.camera.fieldOfView							+=
					(60-ADSFOV) * Time.deltaTime * ADSSpeed;

				camera.fieldOfView											+=
					(60-ADSFOV) * Time.deltaTime * ADSSpeed;

		time							+= Time.deltaTime * ADSSpeed;
				if (time > 1){
					weaponsBase.transform.localPosition			= Vector3.zero;
					weaponsCamera.camera.fieldOfView			= 60;
					camera.fieldOfView							= 60;
				}

				yield return null;
				}


			}


			else	{
				// Exact equality with 60 is reached through the snap once time passes 1.
				while (camera.fieldOfView != 60)	{

				weaponsCamera.camera.fieldOfView							+=
					(60-ADSFOV) * Time.deltaTime * ADSSpeed;
				camera.fieldOfView											+=
					(60-ADSFOV) * Time.deltaTime * ADSSpeed;

		time							+= Time.deltaTime * ADSSpeed;
				if (time > 1){
					weaponsCamera.camera.fieldOfView			= 60;
					camera.fieldOfView							= 60;
				}

					yield return null;
				}
			}



			// These resets use the defaults saved in Start and the current Gun's sensitivityDef,
			// which undoes all ADS slowdowns.
			rotate4FPS.sensitivity											= sensitivityDef;

			if (debug) {
				myTransform	.parent	.GetComponent<MouseLook>().sensitivityX	= sensitivityDef/17;
				myTransform	.parent	.GetComponent<MouseLook>().sensitivityY	= sensitivityDef/17;
				GetComponent<MouseLook>().sensitivityX							= sensitivityDef/17;
				GetComponent<MouseLook>().sensitivityY							= sensitivityDef/17;
				myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxForwardSpeed		= ADSDefWalkSpeed;
				myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed		= ADSDefWalkSpeed;
				myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed		= ADSDefWalkSpeed;
			}

			FPSCtrl.forwardSpeed									= ADSDefWalkSpeed;
			FPSCtrl.sidestepSpeed									= ADSDefWalkSpeed;
			FPSCtrl.backwardSpeed									= ADSDefWalkSpeed;

			walkSound.bobbingSpeed									= bobbingSpeed;

			walkSound.bobbingAmount									= bobbingAmount;

			// The reset above would cancel an ongoing dash, so dash speed and bobbing are applied
			// again here.
			if(dashing)	{
//ダッシュ中ならばダッシュの速さに戻す

				FPSCtrl.forwardSpeed								= dashSpeed;
				FPSCtrl.sidestepSpeed								= dashSpeed;
				FPSCtrl.backwardSpeed								= dashSpeed;

				walkSound.bobbingSpeed								= dashBobbingSpeed;

				walkSound.bobbingAmount								= dashBobbingAmount;

				if (debug) {
					myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxForwardSpeed	= dashSpeed;
					myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed	= dashSpeed;
					myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed	= dashSpeed;
				}
			}

			ADS																= false;
		}
	}

	/// <summary>
	/// Flips the weapon base away, swaps the active weapon while it is out of view, then flips it
	/// back. Each leg is about 0.3 s at weaponDir 1, because 300 degrees per second covers 90
	/// degrees.
	/// </summary>
	public IEnumerator	ChangeWeapon()	{//武器の持ち替え

		changing															= true;
		//動作中


		float	anim														= 0;

		// anim usually ends slightly past 90. The return loop then starts from that same angle, so
		// the turn has no jump.
		while(anim < 90)	{
			anim															+= 300*weaponDir*Time.deltaTime;
			//武器を持ち替えるためにひっくり返す角度

			//武器ベースを回転させる
			Vector3	buf														=
			weaponsBase	.transform	.localEulerAngles;

			buf																.x			+= 300*weaponDir*Time.deltaTime;

			weaponsBase	.transform	.localEulerAngles						= buf;


			yield return null;
		}


		// The cycle is primary, then secondary, then tertiary, then back to primary. An index
		// matching none of these leaves the weapon unchanged.
		if	(nowWeapon == WeaponRack.priWep)	nowWeapon					= WeaponRack.secWep;
		else if	(nowWeapon == WeaponRack.secWep)	nowWeapon				= WeaponRack.terWep;
		else if	(nowWeapon == WeaponRack.terWep)	nowWeapon				= WeaponRack.priWep;
		//持ち替える武器を決める



		for(int i = 0; i < weapons.Length; i++)
		weapons[i].SetActive(false);
		//装備している武器以外を使わない
		weapons[nowWeapon]	.SetActive(true);
		//持ち替えで装備する武器を使えるようにする

		GetGunStatus();
		//変更した武器の情報をこのオブジェクトに上書き更新

		weapons[nowWeapon]	.SendMessage("BulletText");
		//弾数を更新

		weaponsBase	.GetComponent<DampingChild>()	.gunTrans				=
		weapons[nowWeapon]	.transform;
		//持ち替え後の銃をDampingChildに渡す




//武器ベースが反転し終わったので、元の向きに戻す


		while(anim != 0)	{
			Vector3	buf														=
			weaponsBase	.transform	.localEulerAngles;

			buf																.x			= anim;

			weaponsBase	.transform	.localEulerAngles						= buf;

			anim															-= 300*weaponDir*Time.deltaTime;
			if(anim < 0)	anim											= 0;
			//回転しきったら止める

			yield return null;
		}


		// Re-enabling DampingChild undoes the disable done by the switch input. canFire becomes
		// true before changing is cleared, so Update does not start another switch.
		weaponsBase.GetComponent<DampingChild>().enabled					= true;
		//DampingChildを再開
	weaponsBase.GetComponent<DampingChild>().reset						= true;
	//DampingChildで銃本体を戻す
	canFire															= true;
	//**********持ち替え終わり**********
	changing														= false;
	//動作終了

	}

	/// <summary>
	/// Overwrites every per-gun stat, including sensitivityDef, from the Gun on the currently
	/// selected weapon. It is called at start and after each switch.
	/// </summary>
	public void	GetGunStatus	()	{//武器の性能情報を取得するメソッド
		Gun	weaponStatus							=
		weapons[nowWeapon]	.GetComponent<Gun>();
		//情報取得元の呼び出し

		knife											= weaponStatus.knife;

		fireRate										= weaponStatus.fireRate;

		damage											= weaponStatus.damage;




		recoil											= weaponStatus.recoil;

		oneShotValue									= weaponStatus.oneShotValue;

		range											= weaponStatus.range;



		ADSPos											= weaponStatus.ADSPos;

		ADSFOV											= weaponStatus.ADSFOV;

		ADSSpeed										= weaponStatus.ADSSpeed;



		sensitivityDef									= weaponStatus.sensitivityDef;

		sensitivityADS									= weaponStatus.sensitivityADS;



		// Rounds in the magazine and chamber together count. For example, mag 0 and chamber 1
		// still allow hits. Within this class mag is only refreshed here.
		if(weaponStatus.mag	+	weaponStatus.chamber	>	0)		mag				= true;
		else																		mag		= false;
		//射撃が可能かどうかを確認

	}

	/// <summary>
	/// DampingChild is notified first, then the move speed and bobbing are raised to the dash
	/// values.
	/// </summary>
	public void	DashON()	{//ダッシュ開始用

		weaponsBase	.GetComponent<DampingChild>()	.dashing		=
		true;
		//ダッシュがオンになったことを伝える



		FPSCtrl.forwardSpeed											= dashSpeed;
		FPSCtrl.sidestepSpeed											= dashSpeed;
		FPSCtrl.backwardSpeed											= dashSpeed;

		walkSound.bobbingSpeed											= dashBobbingSpeed;

		walkSound.bobbingAmount											= dashBobbingAmount;


		if (debug) {
			myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxForwardSpeed	= dashSpeed;
			myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed	= dashSpeed;
			myTransform	.parent	.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed	= dashSpeed;
		}
	}

	/// <summary>
	/// Whatever the aim state, DampingChild is told the dash has ended.
	/// </summary>
	public void	DashOFF()	{//ダッシュ解除用

		weaponsBase	.GetComponent<DampingChild>()	.dashing		=
		false;
		//ダッシュがオフになったことを伝える



		if(!ADS)	{
		//ADS中ならADSの速さのままにするので何もしない

			FPSCtrl.forwardSpeed											= ADSDefWalkSpeed;
			// These values come from Start, so any change to them made elsewhere after Start is
			// overwritten here.
			FPSCtrl.sidestepSpeed											= ADSDefWalkSpeed;
			FPSCtrl.backwardSpeed											= ADSDefWalkSpeed;

			walkSound.bobbingSpeed											= bobbingSpeed;

			walkSound.bobbingAmount											= bobbingAmount;


			if (debug) {
				myTransform	.parent	.GetComponent<CharacterMotor>()	.movement	.maxForwardSpeed	=
			ADSDefWalkSpeed;
				myTransform	.parent	.GetComponent<CharacterMotor>()	.movement	.maxSidewaysSpeed	=
			ADSDefWalkSpeed;
				myTransform	.parent	.GetComponent<CharacterMotor>()	.movement	.maxBackwardsSpeed	=
			ADSDefWalkSpeed;
			}
		}
	}
}
