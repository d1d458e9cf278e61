/*
 * Runs the computer opponent. While more than 1.2 units from the player it walks toward them; once
 * within that range it picks random attack slots on a timer, using the same Animator bools as the
 * player. pushDame counts strikes, and after three the enemy backs off for a while. Damage follows
 * the player's rules but posts an enemy-hit event, and game over freezes Update.
 */
using Observer;
using UnityEngine;

public class EnemyController : CommonCharacter
{
    /// <summary>
    /// _timeAction counts toward the next random pick, n is the active slot, and hit counts
    /// in-range strikes.
    /// </summary>
    private float _timeAction;
    private float _timeRate;
    private float _timeSkill;
    private int n;
    private int hit;

    private Transform _myChild;
    private Transform _checkGround;
    private bool _onGround;

    private bool[] skill = new bool[6];
    private float _timeMove;
    private float _timeJump;

    /// <summary>
    /// Seconds between random picks. Unless set here, _timeRate is 0, so a new slot is picked on
    /// every frame in range.
    /// </summary>
    public float timeRate{
        get { return _timeRate;}
        set { _timeRate = value; }
    }
    // Use this for initialization

    private void Start () {

        myEnemy = GameObject.FindGameObjectWithTag("Player").transform;
        _myChild = transform.GetChild(0);
        _checkGround = transform.GetChild(1);
        this.RegisterListener(EventID.OnGameOver, (sender, param) => OnGameOver());
    }
	
	// Update is called once per frame
	void Update () {
		if (IsGameOver) {
            return;
        }

	    ScaleUpdate();
	    AnimUpdate();

	    // Moving and attacking never happen in the same frame. The 1.2 threshold matches
	    // pushDame's reach.
	    if (Vector2.Distance(myTranform.position, myEnemy.position) > 1.2f) {
	        moveUpdate();
	    }
	    else {
	        ActionUpdate();    
	    }
	    
	}

    private void FixedUpdate() {
        RaycastHit2D raycast = Physics2D.Raycast(_checkGround.position, Vector2.zero, 0.0f, 1 << 8);
        if (raycast.collider == null)
        {
            _onGround = true;
        }
        else
        {
            _onGround = false;
        }
    }

    private void ScaleUpdate()
    {
        if (myEnemy.position.x > myTranform.position.x) {
            _myChild.localScale = new Vector3(-1,1,1);
        } else {
            _myChild.localScale = Vector3.one;
        }
    }

    private void ActionUpdate()
    {
        // AnimUpdate never sets move, so without this the walk animation would carry on during
        // attacks.
        myAnim.SetBool("move", false);

        _timeAction += Time.deltaTime;

        if (_timeAction > _timeRate)
        {
            skill[n] = false;
            n = Random.Range(0, skill.Length);
            skill[n] = true;
            _timeAction = 0;
        }
        // Only the latest slot is timed, as a new pick clears the one before; its flag clears after 0.3 s.
        if (skill[n])
        {
            // _timeSkill is not reset on a new pick, so a fresh slot can clear before a full 0.3
            // s.
            _timeSkill += Time.deltaTime;
            if (_timeSkill > 0.3f)
            {
                skill[n] = false;
                _timeSkill = 0;
            }
        }
    }

    private void AnimUpdate()
    {

        myAnim.SetBool("skillG", skill[0]);
        myAnim.SetBool("skillH", skill[1]);
        myAnim.SetBool("backG", skill[2]);
        myAnim.SetBool("frontG", skill[3]);
        myAnim.SetBool("backH", skill[4]);
        myAnim.SetBool("frontH", skill[5]);
        myAnim.SetBool("OnGround", _onGround);

    }

    private void moveUpdate()
    {
        // After 3 landed hits it walks for 1.2 s away from the player, then resets the count.
        if (hit >= 3) {
            _timeMove += Time.deltaTime;
            myAnim.SetBool("move", true);
            // The target is one unit past the current position, on the side away from the player,
            // so the enemy steps 2 units per second and never arrives.
            myTranform.position = Vector3.MoveTowards(myTranform.position, myTranform.position + (myTranform.position.x > myEnemy.position.x ? Vector3.right : Vector3.left), 2.0f * Time.deltaTime);
            if (_timeMove > 1.2f) {
                _timeMove = 0;
                hit = 0;
            }
        } else {
            myAnim.SetBool("move", true);
            // MoveTowards uses the full 3D position, so y is also pulled toward the player's.
            myTranform.position = Vector3.MoveTowards(myTranform.position, myEnemy.position, 2.0f * Time.deltaTime);
        }
        // The jump timer advances only in frames spent out of range, so a jump needs 7 such
        // seconds in total.
        _timeJump += Time.deltaTime;
        if (_timeJump > 7) {
            _timeJump = 0;
            myRig.velocity = Vector2.up * 10;
        }
    }

    public override void takeDame(float dame){

        if (_onGround || IsGameOver) {
            return;
        }

        myAnim.Play("onehit" + Random.Range(1, 7));
        myHP -= dame;
        this.PostEvent(EventID.OnEnemyHit, myHP);
        if (myHP <= 0) {
            // Only OnGameOver is posted here, whereas the player's side also posts OnLose.
            this.PostEvent(EventID.OnGameOver);
        }
    }

    private void pushDame(float dame) {

        if (Vector2.Distance(myTranform.position , myEnemy.position) < 1.2f) {
            // Counted before the target's takeDame, so strikes it ignores still count toward
            // backing off.
            hit++;
            Vector2 force = (myEnemy.position - myTranform.position).normalized;
            myEnemy.GetComponent<Rigidbody2D>().AddForce(force * 150.0f);
            myEnemy.GetComponent<CommonCharacter>().takeDame(dame);
        }
    }

    private void OnGameOver()
    {

        IsGameOver = true;
        if (myHP > 0) {
            myAnim.Play("win1");
        } else {
            myAnim.Play("Dead");
        }
    }
    
    private void SpawnEnemy() {
        // Posts the event first, then deactivates this object, which stops its Update.
        this.PostEvent(EventID.OnSpawnEnemy);
        gameObject.SetActive(false);
    }
    
}
