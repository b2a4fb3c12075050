/*
 * Drives the llama in the endless run. While the state is Moving, it runs at maxVel in its facing
 * direction, turns at walls, steps over low ledges and stuck spots, and jumps or glides when Jump
 * and Fly are called. Update reads the ground and wall probes each frame and writes the rigidbody
 * velocity. Jump leaves a short buffer that Update turns into a jump on landing. The StuckUpdate
 * coroutine loops only while Moving, so EndlssRunerStart and Revive each start it again. Death
 * parks the body off-screen and reports the spot to the endless scene manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterEndless : MonoBehaviour
{

    public enum State { Stoped, Moving, Enter };
    /// <summary>
    /// Live instance, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static CharacterEndless _character;
    [HideInInspector]
    public Transform _transform;
    [HideInInspector]
    public Rigidbody2D _rigidbody;
    public Animator _anim;

    public float maxVel;
    public float minVelY;
    public float jumpHeight;
    public float _aceleration;
    public float flyVelFactor;
    public float flyYVel;

    private float lastFlipTimer;

    /// <summary>
    /// Facing sign, +1 or -1, used for the wall raycasts, the model turn and the horizontal speed.
    /// </summary>
    public int _direction = 1;
    public int _normalizedHorizontalSpeed;

    private bool doubleJump;

    private bool grounded;
    private bool hasWall;
    private bool lowWall;
    public bool flying;

    public bool enableControll = true;

    public Transform wallChecker;
    public Transform groundCheck;
    public Transform lowWallChecker;
    public Vector2 groundCheckerSize = new Vector2(0.05f, 0.1f);
    public LayerMask whatIsGround;
    public LayerMask whatIsWall;

    bool wasGrounded;
    /// <summary>
    /// Time until which a fresh jump holds: there is no new jump, no glide and no Ground animator
    /// update before then.
    /// </summary>
    float jumpTimer;
    /// <summary>
    /// Time until which a Jump press still counts if the llama lands; zero means nothing is
    /// pending.
    /// </summary>
    float jumpBuffer;

    public Transform _model;
    private Vector3 _rotation = new Vector3(0, 90, 0);
    public bool finished;

    public State _state;

    public GameObject jumpFx;

    public SkinnedMeshRenderer hat;
    public SkinnedMeshRenderer colar;
    public SkinnedMeshRenderer[] llamaParts;
    public GameObject balloon;

    public ParticleSystem walkFx;

    void Awake()
    {
        _character = this;
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        Instantiate(God._god._balloons[God._god.equipedBalloon].balloonPrefab, balloon.transform);
        SetLlamaSkin();
        // Detached so the effect stays at the take-off spot instead of following the llama.
        jumpFx.transform.parent = null;
    }

    void SetLlamaSkin()
    {
        int llamaId = God._god.currentLlama;
        for (int i = 0; i < llamaParts.Length; i++) {
            llamaParts[i].material = God._god._llamaCollorsData[llamaId].materialLlama;
        }
        // Skin 0 hides the hat and collar; any other id takes their material and mesh from the
        // same data entry as the body.
        if (llamaId == 0) {
            hat.gameObject.SetActive(false);
            colar.gameObject.SetActive(false);
        } else {
            hat.material = God._god._llamaCollorsData[llamaId].hat;
            colar.material = God._god._llamaCollorsData[llamaId].colar;
            hat.sharedMesh = God._god._llamaCollorsData[llamaId].hatMesh;
            colar.sharedMesh = God._god._llamaCollorsData[llamaId].colarMesh;
        }
    }

    public void EndlssRunerStart()
    {
        _anim.Play("Walking");
        _state = State.Moving;
        StartCoroutine(StuckUpdate());
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Fires when the app resumes (pauseStatus false) and opens the pause screen if a run is
        // active and the game is not already paused.
        if (!pauseStatus && !finished && Time.timeScale == 1 && PauseScreen._pauseScreen != null) {
            PauseScreen._pauseScreen.PauseGame();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !finished && Time.timeScale == 1) {
            PauseScreen._pauseScreen.PauseGame();
        }

        // On the landing frame, a Jump press from the last 0.15 s fires the buffered jump.
        if (_state != State.Stoped) {
            wasGrounded = grounded;
            grounded = Physics2D.OverlapBox(groundCheck.position, groundCheckerSize, 0, whatIsGround);

            if (!wasGrounded && grounded && jumpBuffer > Time.time) {
                BuferedJump();
            }
        }

        if (_state == State.Moving) {
            if (!grounded) {
                // The glide starts only after the jump lock: horizontal speed is scaled by
                // flyVelFactor and vertical speed is fixed at flyYVel.
                if (flying && jumpTimer < Time.time) {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed * flyVelFactor, flyYVel);
                    _anim.SetBool("Flying", true);
                } else {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, _rigidbody.velocity.y);
                    _anim.SetBool("Flying", false);
                }

                // Caps the fall. With minVelY -4 and a vertical speed of -6 it becomes -4, and
                // horizontal speed drops back to the unscaled run speed.
                if (_rigidbody.velocity.y < minVelY) {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, minVelY);
                }
            } else {
                _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, _rigidbody.velocity.y);
            }
        }

        hasWall = Physics2D.Raycast(wallChecker.position, _direction * Vector2.right, 0.05f, whatIsWall);
        lowWall = Physics2D.Raycast(lowWallChecker.position, _direction * Vector2.right, 0.04f, whatIsWall);

        // A full-height wall turns the llama; a low wall alone lifts it 0.1 units over the ledge.
        if (hasWall) {
            ChangeDirection();
        } else if (lowWall) {
            _transform.position += new Vector3(0, 0.1f, 0);
        }

        // Held back during the 0.32 s lock, so a floor still under the overlap box just after
        // take-off does not cancel the jump animation.
        if (jumpTimer < Time.time) {
            _anim.SetBool("Ground", grounded);
        }
        _anim.SetFloat("VelY", _rigidbody.velocity.y);
    }

    /// <summary>
    /// Every 0.05 s it compares positions. Moving 0.03 units or less without having turned lifts
    /// the llama 0.2 units.
    /// </summary>
    public IEnumerator StuckUpdate()
    {
        while (_state == State.Moving) {
            Vector2 lastPosition = _transform.position;
            int dir = _direction;
            yield return new WaitForSeconds(0.05f);
            if (Vector2.Distance(lastPosition, _transform.position) <= 0.03f && dir == _direction) {
                _transform.position += new Vector3(0, 0.2f, 0);
            }
        }
    }

    public void Fly()
    {
        if (!flying) {
            // The glide can be armed only while falling faster than 1 unit per second.
            if (_rigidbody.velocity.y < -1) {
                flying = true;
            }
        }
    }

    public void ChangeDirection()
    {
        _direction *= -1;
        _normalizedHorizontalSpeed = _direction;
        Flip();
        // Two turns within 0.1 s, as when wedged between walls, are fatal: a turn at 5.00 sets the
        // limit to 5.10, so a turn at 5.05 calls Death.
        if (lastFlipTimer < Time.time) {
            lastFlipTimer = Time.time + 0.1f;
        } else {
            Death();
        }
    }

    /// <summary>
    /// Same take-off as Jump's immediate branch, without the grounded and lock checks, since Update
    /// calls it on the landing frame.
    /// </summary>
    void BuferedJump()
    {
        jumpBuffer = 0;
        jumpTimer = Time.time + 0.32f;
        grounded = false;
        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, jumpHeight);
        jumpFx.transform.position = _transform.position - new Vector3(0, 0.1f, 0);

        // Integer Random.Range excludes the upper bound, so this picks Jumping_2 or Jumping_3.
        var variation = Random.Range(2, 4);
        string animationName = "Jumping_" + variation;


        jumpFx.SetActive(false);
        _anim.SetBool("Ground", false);
        _anim.Play(animationName, 0, 0);
        jumpFx.SetActive(true);
        SoundManager._soundManager.PlayJump();
    }

    public void Jump()
    {
        // Recorded on every press, so a press shortly before landing still jumps through
        // BuferedJump.
        jumpBuffer = Time.time + 0.15f;

        if (jumpTimer < Time.time && grounded) {
            jumpBuffer = 0;
            jumpTimer = Time.time + 0.32f;
            grounded = false;
            _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, jumpHeight);
            jumpFx.transform.position = _transform.position - new Vector3(0, 0.1f, 0);

            var variation = Random.Range(2, 4);
            string animationName = "Jumping_" + variation;


            jumpFx.SetActive(false);
            _anim.SetBool("Ground", false);
            _anim.Play(animationName, 0, 0);
            jumpFx.SetActive(true);
            SoundManager._soundManager.PlayJump();
        }
    }

    void Flip()
    {
        // Turns 180 degrees around Y, signed by the new direction, so two turns return to the
        // starting angle.
        _model.Rotate(_rotation * _direction * 2);
    }

    void Death()
    {
        finished = true;
        _state = State.Stoped;
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector2.zero;
        Vector3 spawnPosition = _transform.position;
        // Moves the body out of the level rather than destroying it; the death spot goes to the
        // scene manager.
        _transform.position = new Vector3(100, 100, 100);
        ShakeEffect._shake.Shake(0.03f);
        walkFx.Stop();
        SoundManager._soundManager.PlayLlamaDeath();
        EndlessSceneManager._endlessSceneManager.LhamaDeath(spawnPosition);
    }

    public void Revive()
    {
        finished = false;
        _state = State.Moving;
        _rigidbody.isKinematic = false;
        // Facing +1 matches a zero model rotation, since each Flip adds a half turn.
        _direction = 1;
        _normalizedHorizontalSpeed = _direction;
        _model.eulerAngles = Vector3.zero;
        StartCoroutine(StuckUpdate());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A dead llama ignores triggers. If a collider has several of these components, only the
        // first in this order is handled.
        if (finished) { return; }
        if (other.GetComponent<Objective>() != null) {
            other.GetComponent<Objective>().GetPart();
        } else if (other.GetComponent<BaseEnemy>() != null) {
            Death();
        } else if (other.GetComponent<Coin>() != null) {
            other.GetComponent<Coin>().Collect();
        } else if (other.GetComponent<LlamaLetter>() != null) {
            other.GetComponent<LlamaLetter>().Collect();
        }
    }

    void OnDestroy()
    {
        _character = null;
    }
}
