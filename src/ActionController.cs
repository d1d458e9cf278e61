/*
 * Controls the player fighter from keyboard keys and from public methods for other callers. Both
 * routes write the same direction flags and six attack slots. Each frame, until the match ends,
 * Update turns the sprite toward the enemy, moves, starts or expires attacks, then copies the
 * flags into Animator bools. FixedUpdate refreshes the ground flag, which gates both jumping and
 * taking damage. Strikes reach the enemy through pushDame, and damage taken posts hit, game-over
 * and lose events. The OnGameOver listener registered in Start freezes all of this.
 */
using Observer;
using UnityEngine;

public class ActionController : CommonCharacter {

    /// <summary>
    /// Set by the first instance whose Start runs. Later instances leave it unchanged, and it stays
    /// null until then.
    /// </summary>
    private static ActionController _instance;

    private bool _moveAhead;
    private bool _moveBack;
    private bool _onGround;

    private Transform _checkGround;
    private Transform _object;

    /// <summary>
    /// Slots 0 to 5 map to the Animator bools skillG, skillH, backG, frontG, backH and frontH. The
    /// three arrays share an index: whether the slot is active, seconds since its last press, and
    /// presses counted while it is active.
    /// </summary>
    private bool[] action = new bool[6];
    private float[] timeAction = new float[6];
    private int[] timePress = new int[6];

    /// <summary>
    /// Seconds an attack slot stays active after its latest press.
    /// </summary>
    private float timeRate = 0.3f;

    public static ActionController Instance {
        get { return _instance; }
    }

    private void Start () {

        if (_instance == null) {
            _instance = this;
        }

        // Start needs an object tagged Enemy in the scene. Child 0 is the sprite that gets
        // flipped, and child 1 marks the ground-check point.
        myEnemy = GameObject.FindGameObjectWithTag("Enemy").transform;
        _checkGround = transform.GetChild(1);
        _object = transform.GetChild(0);

        this.RegisterListener(EventID.OnGameOver, (sender, param) => OnGameOver());
    }
	
	// Update is called once per frame
	private void Update ()
    {

        // OnGameOver sets IsGameOver to true, so input and animation updates stop once the match ends.
        if (IsGameOver) {
            return;
        }
	    ScaleUpdate();
	    MoveUpdate();
	    ActionUpdate();
	    AnimUpdate();
    }

    private void FixedUpdate()
    {

        // A zero-length cast tests only the check point against layer 8 (mask 1 << 8). _onGround
        // is true when nothing is hit there and false when something is. W jumps only while it is
        // false, and takeDame ignores hits while it is true.
        RaycastHit2D raycast = Physics2D.Raycast(_checkGround.position, Vector2.zero, 0.0f, 1 << 8);
        if (raycast.collider == null) {
            _onGround = true;
        } else {
            _onGround = false;
        }
    }

    private void MoveUpdate()
    {

        if (Input.GetKey(KeyCode.A)) {
            _moveBack = true;
            // Moves 3 units per second scaled by frame time, e.g. 0.05 units per frame at 60 fps.
            myTranform.Translate(Vector3.left * 3.0f * Time.deltaTime);
        } else if (Input.GetKeyUp(KeyCode.A)) {
            // Cleared on the key's release alone, so a flag set by a button stays until OnUpKey.
            _moveBack = false;
        }
        if (Input.GetKey(KeyCode.D)) {
            _moveAhead = true;
            myTranform.Translate(Vector3.right * 3.0f * Time.deltaTime);
        } else if (Input.GetKeyUp(KeyCode.D)) {
            _moveAhead = false;
        }
    }

    private void ScaleUpdate()
    {

        // Child 0 gets x scale -1 while the enemy is to the right, and 1 otherwise.
        if (myEnemy.position.x > myTranform.position.x) {
            _object.localScale = new Vector3(-1, 1, 1);
        } else {
            _object.localScale = Vector3.one;
        }
    }

    private void ActionUpdate()
    {

        // Back wins over ahead when both flags are set. Each press restarts that slot's timer and
        // adds to its press count. G goes to slot 2 when moving back, 3 when moving ahead, else 0;
        // H goes to 4, 5 or 1 in the same way.
        if (Input.GetKeyDown(KeyCode.G)) {
            if (_moveBack) {
                action[2] = true;
                timeAction[2] = 0.0f;
                timePress[2]++;
            } else if (_moveAhead) {
                action[3] = true;
                timeAction[3] = 0.0f;
                timePress[3]++;
            } else {
                action[0] = true;
                timeAction[0] = 0.0f;
                timePress[0]++;
            }
        }
        if (Input.GetKeyDown(KeyCode.H)) {
            if (_moveBack) {
                action[4] = true;
                timeAction[4] = 0.0f;
                timePress[4]++;
            } else if (_moveAhead) {
                action[5] = true;
                timeAction[5] = 0.0f;
                timePress[5]++;
            } else {
                action[1] = true;
                timeAction[1] = 0.0f;
                timePress[1]++;
            }
        }

        if (Input.GetKeyDown(KeyCode.W) && _onGround == false) {
            // Assigning the velocity replaces it, so horizontal speed becomes 0 and vertical speed
            // becomes 10.
            myRig.velocity = Vector2.up * 10;
        }

        // Each active slot clears once 0.3 s pass without a new press, or once its press count
        // reaches 4. Example: G pressed at 0.0 s and again at 0.2 s keeps slot 0 on until about
        // 0.5 s. A fourth quick key press clears the slot in that same frame, since input is read
        // before this check.
        if (action[0]) {
            timeAction[0] += Time.deltaTime;
            if (timeAction[0] >= timeRate || timePress[0] >= 4) {
                action[0] = false;
                timeAction[0] = 0.0f;
                timePress[0] = 0;
            }
        }
        if (action[1]) {
            timeAction[1] += Time.deltaTime;
            if (timeAction[1] >= timeRate || timePress[1] >= 4) {
                action[1] = false;
                timeAction[1] = 0.0f;
                timePress[1] = 0;
            }
        }
        if (action[2]) {
            timeAction[2] += Time.deltaTime;
            if (timeAction[2] >= timeRate || timePress[2] >= 4) {
                action[2] = false;
                timeAction[2] = 0.0f;
                timePress[2] = 0;
            }
        }
        if (action[3]) {
            timeAction[3] += Time.deltaTime;
            if (timeAction[3] >= timeRate || timePress[3] >= 4) {
                action[3] = false;
                timeAction[3] = 0.0f;
                timePress[3] = 0;
            }
        }
        if (action[4]) {
            timeAction[4] += Time.deltaTime;
            if (timeAction[4] >= timeRate || timePress[4] >= 4) {
                action[4] = false;
                timeAction[4] = 0.0f;
                timePress[4] = 0;
            }
        }
        if (action[5]) {
            timeAction[5] += Time.deltaTime;
            if (timeAction[5] >= timeRate || timePress[5] >= 4) {
                action[5] = false;
                timeAction[5] = 0.0f;
                timePress[5] = 0;
            }
        }
    }

    private void AnimUpdate()
    {

        // True while either direction flag is set, whether a key or a method call set it.
        myAnim.SetBool("move", _moveAhead || _moveBack);
        myAnim.SetBool("skillG", action[0]);
        myAnim.SetBool("skillH", action[1]);
        myAnim.SetBool("backG", action[2]);
        myAnim.SetBool("frontG", action[3]);
        myAnim.SetBool("backH", action[4]);
        myAnim.SetBool("frontH", action[5]);
        myAnim.SetBool("OnGround", _onGround);
    }

    public override void takeDame(float dame)
    {

        // Checked first, so an ignored hit causes no animation, HP loss or event.
        if (_onGround || IsGameOver) {
            return;
        }

        // Random.Range with ints excludes the upper bound, so this picks onehit1 to onehit6.
        myAnim.Play("onehit" + Random.Range(1, 7));
        myHP -= dame;
        this.PostEvent(EventID.OnPlayerHit, myHP);
        // At 0 or below, both OnGameOver and OnLose are posted. HP is not clamped, so it can go
        // negative.
        if (myHP <= 0) {
            this.PostEvent(EventID.OnGameOver);
            this.PostEvent(EventID.OnLose);
        }
    }

    private void pushDame(float dame)
    {

        // Strikes only when the enemy is within 1.2 units. Example: at 1.0 apart it pushes the
        // enemy with 150 units of force along the line between them, then calls the enemy's
        // takeDame, which may still ignore the hit.
        if (myEnemy == null) {
            return;
        }
        if (Vector2.Distance(myTranform.position, myEnemy.position) < 1.2f) {
            Vector2 force = (myEnemy.position - myTranform.position).normalized;
            myEnemy.GetComponent<Rigidbody2D>().AddForce(force * 150.0f);
            myEnemy.GetComponent<CommonCharacter>().takeDame(dame);
        }
    }

    public void MoveLeft()
    {

        if (IsGameOver) {
            return;
        }
        // Moves one frame's worth per call, so a caller must repeat the call every frame for
        // steady movement. The flag stays set until UpKeyMove.
        _moveBack = true;
        myTranform.Translate(Vector3.left * 3.0f * Time.deltaTime);
    }


    public void MoveRight()
    {

        if (IsGameOver) {
            return;
        }

        _moveAhead = true;
        myTranform.Translate(Vector3.right * 3.0f * Time.deltaTime);
    }

    public void UpKeyMove()
    {

        if (IsGameOver) {
            return;
        }

        // Clears both directions at once, whereas a key release clears only its own direction.
        _moveBack = false;
        _moveAhead = false;
    }

    public void OnJump()
    {

        if (IsGameOver) {
            return;
        }

        // Unlike the W key, this jump does not check the ground flag.
        myRig.velocity = Vector2.up * 10;
    }

    public void skillG()
    {

        if (IsGameOver) {
            return;
        }

        // Same slot choice as the G key in ActionUpdate, which also handles the slot's expiry.
        if (_moveBack) {
            action[2] = true;
            timeAction[2] = 0.0f;
            timePress[2]++;
        } else if (_moveAhead) {
            action[3] = true;
            timeAction[3] = 0.0f;
            timePress[3]++;
        } else {
            action[0] = true;
            timeAction[0] = 0.0f;
            timePress[0]++;
        }
    }

    public void skillH()
    {

        if (IsGameOver) {
            return;
        }

        // Same slot choice as the H key; expiry happens in ActionUpdate.
        if (_moveBack) {
            action[4] = true;
            timeAction[4] = 0.0f;
            timePress[4]++;
        } else if (_moveAhead) {
            action[5] = true;
            timeAction[5] = 0.0f;
            timePress[5]++;
        } else {
            action[1] = true;
            timeAction[1] = 0.0f;
            timePress[1]++;
        }
    }

    private void OnGameOver()
    {

        // Directions are cleared first, as a key or button let go while frozen is not seen.
        UpKeyMove();
        // Setting IsGameOver here freezes Update and takeDame; only the next enemy's spawn clears it.
        IsGameOver = true;
        // One handler serves both win and loss, and the HP left decides which animation plays.
        if (myHP > 0) {
            myAnim.Play("win1");
        } else {
            myAnim.Play("Dead");
        }
    }

    private void SpawnEnemy() {
    }
}
