/*
 * Base for both fighters. It caches the Animator, Rigidbody2D and root Transform, and exposes HP,
 * the opponent's Transform and the game-over flag as public properties. Each subclass must handle
 * incoming damage through takeDame and sets myEnemy itself in Start.
 */
using UnityEngine;

public abstract class CommonCharacter : MonoBehaviour
{

    private Animator _myAnim;
    private Rigidbody2D _myRig;
    private Transform _myTranform;
    private Transform _myEnemy;
    private float _myHP;
    private bool _isGameOver;

    public Animator myAnim
    {
        get { return _myAnim;}
        set { _myAnim = value;}
    }

    public Rigidbody2D myRig
    {
        get { return _myRig;}
        set { _myRig = value;}
    }

    public Transform myTranform
    {
        get { return _myTranform;}
        set { _myTranform = value;}
    }

    public Transform myEnemy
    {
        get { return _myEnemy;}
        set { _myEnemy = value;}
    }

    public float myHP
    {
        get { return _myHP;}
        set { _myHP = value;}
    }

    public bool IsGameOver
    {
        get { return _isGameOver;}
        set { _isGameOver = value; }
    }
    // Use this for initialization
    void Awake () {

        // Awake runs before any Start, so subclasses can use these cached parts there. Every
        // character starts with 200 HP.
        _myAnim = GetComponent<Animator>();
        _myRig = GetComponent<Rigidbody2D>();
        _myTranform = transform;

        _myHP = 200.0f;
    }

    public abstract void takeDame(float dame);

}
