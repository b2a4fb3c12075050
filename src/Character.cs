/*
 * Drives the player llama automatically. It walks in _direction, turns at walls, climbs low steps,
 * and jumps with a short grace period after leaving ground and a buffer for early presses. It
 * glides when flying, and dies on enemies or on two turns within 0.1 s. Horizontal movement is
 * applied only while _state is Moving, which StartRunning sets once an InGameSceneManager or
 * ChalengeLevelManager exists. Completion and death are reported to whichever of those managers is
 * present. A static instance set in Awake and cleared in OnDestroy lets other scripts check for a
 * live character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Character : MonoBehaviour {

    /// <summary>
    /// Update runs the ground check in every state except Stoped, but drives velocity only in
    /// Moving. Teia is the trapped state set by TeiaStopLlama.
    /// </summary>
    public enum State { Stoped, Moving, Enter, Teia }
    public static Character _character;

    [HideInInspector] public Transform _transform;
    [HideInInspector] public Rigidbody2D _rigidbody;
    public Animator _anim;

    //Controler
    public int _direction = 1;
    public float maxVel;
    public float minVelY;
    public float jumpHeight;
    public float _aceleration;

    public float flyVelFactor;
    public float flyYVel;
    public float ventVel;

    /// <summary>
    /// Time before which a second ChangeDirection counts as a double turn and kills the llama.
    /// </summary>
    private float lastFlipTimer = 0;

    /// <summary>
    /// Horizontal speed is maxVel times this value. Only ChangeDirection sets it, to _direction;
    /// before that it keeps its serialized value.
    /// </summary>
    public int _normalizedHorizontalSpeed = 0;

    private bool doubleJump;
    private bool grounded;
    private bool hasWall;
    private bool lowWall;

    public bool enableControll = true;
    public bool flying;
    public bool vent;

    public Transform wallChecker;
    public Transform groundCheck;
    public Transform lowWallChecker;
    public Vector2 groundCheckerSize = new Vector2(0.05f, 0.1f);

    public bool traped;

    public LayerMask whatIsGround;
    public LayerMask whatIsWall;

    private bool wasGrounded;
    /// <summary>
    /// Until jumpTimer passes, flight does not override velocity and the Ground animator flag is
    /// not updated. afterJump ends a 0.1 s grace window after walking off an edge. jumpBuffer ends
    /// a 0.15 s window in which a landing triggers a queued jump.
    /// </summary>
    private float jumpTimer;
    private float afterJump;
    private float jumpBuffer;

    private float flyTimer;
    private float lastTimeGrounded;

    public Transform _model;
    /// <summary>
    /// Flip multiplies this by _direction times 2, so each turn rotates the model 180 degrees
    /// around Y.
    /// </summary>
    private Vector3 _rotation = new Vector3(0, 90, 0);

    public bool finished;
    public State _state;

    public GameObject jumpFx;
    public SkinnedMeshRenderer hat;
    public SkinnedMeshRenderer colar;
    public SkinnedMeshRenderer[] llamaParts;

    public GameObject balloon;

    public ParticleSystem walkFx;

    void Awake() {
        _character = this;
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
    }

	void Start () {
        // The equipped balloon prefab is spawned as a child of the balloon anchor.
        Instantiate(God._god._balloons[God._god.equipedBalloon].balloonPrefab, balloon.transform);

        SetLlamaSkin();

        // Unparenting the jump effect keeps it at the take-off spot while the llama moves on.
        jumpFx.transform.parent = null;
	}

    void SetLlamaSkin() {
        int llamaId = God._god.currentLlama;
        for (int i = 0; i < llamaParts.Length; i++) {
            llamaParts[i].material = God._god._llamaCollorsData[llamaId].materialLlama;
        }

        // Skin 0 has no hat or collar, so both are hidden. Other skins take material and mesh from
        // the colour data.
        if(llamaId == 0) {
            hat.gameObject.SetActive(false);
            colar.gameObject.SetActive(false);
        } else {
            hat.material = God._god._llamaCollorsData[llamaId].hat;
            colar.material = God._god._llamaCollorsData[llamaId].colar;
            hat.sharedMesh = God._god._llamaCollorsData[llamaId].hatMesh;
            colar.sharedMesh = God._god._llamaCollorsData[llamaId].colarMesh;
        }      
    }

    public void StartRunning() {
        if(InGameSceneManager._inGameSceneManager != null || ChalengeLevelManager._chalengeLevelManager != null) {
            _anim.Play("Walking");
            _state = State.Moving;
            if (InGameSceneManager._inGameSceneManager != null) InGameSceneManager._inGameSceneManager.StartRun();
            else ChalengeLevelManager._chalengeLevelManager.StartRun();
            // StuckUpdate loops only while _state stays Moving.
            StartCoroutine(StuckUpdate());
        }
    }

    private void OnApplicationPause(bool pauseStatus) {
        if(pauseStatus == false) {
            // On resuming the app, the pause screen opens only if the run is still going and time
            // is not already stopped.
            if (!finished&& Time.timeScale == 1) {
                if (PauseScreen._pauseScreen != null) {
                    PauseScreen._pauseScreen.PauseGame();
                }
            }
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!finished&& Time.timeScale == 1 && PauseScreen._pauseScreen != null) {
                PauseScreen._pauseScreen.PauseGame();
            }
        }

        if (_state != State.Stoped) {
            //Check Ground
            wasGrounded = grounded;
            grounded = Physics2D.OverlapBox(groundCheck.position, groundCheckerSize, 0, whatIsGround);

            // Example: a press at t=1.00 in the air sets jumpBuffer to 1.15. Landing at t=1.10
            // fires BuferedJump, but landing at t=1.20 does not.
            if (!wasGrounded && grounded) {
                if(jumpBuffer > Time.time) {
                    BuferedJump();
                }
            } else if (wasGrounded && !grounded){
                // Leaving the ground without jumping opens the 0.1 s window in which Jump still
                // counts as grounded.
                afterJump = Time.time + 0.1f;
            }
        }

        if(_state == State.Moving) {
            if (!grounded) {
                walkFx.Stop();
                SoundManager._soundManager.WalkOff();
                // Flight takes over only after the 0.32 s jump window. A vent pushes upward at
                // ventVel, falling is replaced by flyYVel, and rising keeps its vertical speed.
                if (flying && jumpTimer < Time.time) {
                    if (vent) {
                        _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed * flyVelFactor, ventVel);
                    } else if (_rigidbody.velocity.y < 0) {
                        _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed * flyVelFactor, flyYVel);
                    } else {
                        _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed * flyVelFactor, _rigidbody.velocity.y);
                    }
                    _anim.SetBool("Flying", true);
                }
                else {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, _rigidbody.velocity.y);
                    _anim.SetBool("Flying", false);
                }

                // Falls are capped at minVelY.
                if (_rigidbody.velocity.y < minVelY) {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, minVelY);
                }
            } else {
                walkFx.Play();  
                // The walk sound starts only at normal time scale, so a paused game stays silent.
                if (Time.timeScale == 1) SoundManager._soundManager.WalkOn();
                _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, _rigidbody.velocity.y);             
            }
        } else {
            SoundManager._soundManager.WalkOff();
        }

        //Check Wall
        hasWall = Physics2D.Raycast(wallChecker.position, _direction * Vector2.right, 0.05f, whatIsWall);
        lowWall = Physics2D.Raycast(lowWallChecker.position, _direction * Vector2.right, 0.04f, whatIsWall);

        if (hasWall) {
            ChangeDirection();
        } else if (lowWall) {
            // A low wall with nothing at the upper checker is treated as a step, and the llama is
            // lifted 0.1 units.
            _transform.position += new Vector3(0, 0.1f, 0 );
        }

        if (jumpTimer < Time.time) {
            // While a jump is in progress, Ground is left false, so the ground check still
            // touching at take-off does not cut the jump animation.
            _anim.SetBool("Ground", grounded);
        }

        _anim.SetFloat("VelY", _rigidbody.velocity.y);
    }

    /// <summary>
    /// Every 0.1 s, if the llama moved 0.02 units or less without turning, it is stuck. It turns if
    /// an "Objects" layer collider is ahead, otherwise it is nudged up 0.2 units.
    /// </summary>
    public IEnumerator StuckUpdate() {
        while (_state == State.Moving) {
            Vector2 lastPosition = _transform.position;
            int dir = _direction;
            yield return new WaitForSeconds(0.1f);
            if (Vector2.Distance(lastPosition, _transform.position) <= 0.02f && dir == _direction) {
                if (Physics2D.Raycast(wallChecker.position, _direction * Vector2.right, 0.05f, LayerMask.GetMask("Objects"))) {
                    ChangeDirection();
                } else {
                    _transform.position += new Vector3(0, 0.2f, 0);
                }
            }
        }
    }

    /// <summary>
    /// Freezes the llama. In a normal level it starts the portal animation; in a hunt level it
    /// hands over to ChalengeLevelManager's victory sequence.
    /// </summary>
    public void LevelComleted(Vector3 v) {
        finished = true;
        _state = State.Stoped;
        walkFx.Stop();
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector2.zero;
        if (InGameSceneManager._inGameSceneManager != null) {
            InGameSceneManager._inGameSceneManager.LevelCompleted();
            StartCoroutine(OpenPortal(v));
        } else {
            ChalengeLevelManager._chalengeLevelManager.LevelCompleted();
            ChalengeLevelManager._chalengeLevelManager.CompleteLevel();
        }
    }

    /// <summary>
    /// Called only when InGameSceneManager exists. Each frame scale moves toward zero by about
    /// deltaTime of what remains, so at 60 fps it drops from 1 to under 0.2 in about 96 frames,
    /// roughly 1.6 s. The llama is then moved far off-screen and the finish canvas is shown.
    /// </summary>
    IEnumerator OpenPortal(Vector3 v) {
        v += new Vector3(0, 0.1f, 0);
        _anim.Play("RotatePortal", 0, 0);
        SoundManager._soundManager.PlayTotemComplete();
        while(_transform.localScale.x > 0.2f) {
            _transform.position = Vector3.Lerp(_transform.position, v, Time.deltaTime * 4);
            _transform.localScale = Vector3.Lerp(_transform.localScale, Vector3.zero, Time.deltaTime);
            // Animator speed rises by 0.2 each frame, so the spin speeds up faster at higher frame
            // rates.
            _anim.speed += 0.2f;
            yield return null;
        }
        _transform.position = new Vector3(100, 100, 100);
        InGameSceneManager._inGameSceneManager.ShowFinishCanvas();
    }

    public void ChangeDirection() {
        _direction *= -1;
        _normalizedHorizontalSpeed = _direction;
        Flip();

        // Example: a turn at t=5.00 sets the timer to 5.10. Another turn at t=5.05 calls Death,
        // unless the level is finished.
        if (lastFlipTimer < Time.time) {
            lastFlipTimer = Time.time + 0.1f;
        } else if(!finished){
            Death();
        }
    }

    /// <summary>
    /// Runs on landing with a buffered press. Unlike Jump, it skips the jumpTimer check and always
    /// sets vertical speed to jumpHeight.
    /// </summary>
    void BuferedJump() {
        jumpBuffer = 0;
        jumpTimer = Time.time + 0.32f;         
        grounded = false;
        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, jumpHeight);

        jumpFx.transform.position = _transform.position - new Vector3(0, 0.1f, 0);

        // The integer Random.Range excludes its upper bound, so this picks Jumping_2 or Jumping_3.
        int variation = UnityEngine.Random.Range(2, 4);
        string animationName = "Jumping_" + variation;

        // Turning the effect off and on restarts it at its new position.
        jumpFx.SetActive(false);
        _anim.SetBool("Ground", false);
        _anim.Play(animationName, 0, 0);
        jumpFx.SetActive(true);
        SoundManager._soundManager.PlayJump();
    }

    public void Jump() {
        // The press is always buffered, even when it cannot jump now.
        jumpBuffer = Time.time + 0.15f;

        if(jumpTimer < Time.time) {
            // A jump is allowed on the ground or inside the 0.1 s window after leaving it, and
            // only once the previous 0.32 s jump window has ended.
            if ((grounded || afterJump > Time.time) ) {
                jumpBuffer = 0;
                jumpTimer = Time.time + 0.32f;
                grounded = false;

                // Vertical speed is only raised to jumpHeight, so a faster upward push, such as
                // from a vent, is kept.
                if (_rigidbody.velocity.y < jumpHeight) {
                    _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, jumpHeight);
                }

                jumpFx.transform.position = _transform.position - new Vector3(0, 0.1f, 0);

                int variation = UnityEngine.Random.Range(2, 4);
                string animationName = "Jumping_" + variation;

                jumpFx.SetActive(false);
                _anim.SetBool("Ground", false);
                _anim.Play(animationName, 0, 0);
                jumpFx.SetActive(true);
                SoundManager._soundManager.PlayJump();
            }
        }
    }

    void Flip() {
        _model.Rotate(_rotation * _direction * 2);
    }

    public void Death() {
        finished = true;
        _state = State.Stoped;
        _rigidbody.velocity = Vector2.zero;
        // The death position is stored on God before the restart sequence begins.
        God._god.lastDeath = _transform.position;
        SoundManager._soundManager.PlayLlamaDeath();
        // The restart coroutine runs on this character; ChalengeLevelManager is given the position
        // for its blood effect.
        StartCoroutine(InGameSceneManager._inGameSceneManager != null ? InGameSceneManager._inGameSceneManager.DeathRestart() : ChalengeLevelManager._chalengeLevelManager.DeathRestart(_transform.position));
    }

    /***************************************/
    //Leveil specific Att
    public void StopLlama() {
        _state = State.Stoped;
        _anim.Play("Stoped");
        _rigidbody.velocity = Vector2.zero;
    }

    /// <summary>
    /// Making the body kinematic with zero velocity holds the llama in place until TeiaStartMove
    /// releases it.
    /// </summary>
    public void TeiaStopLlama() {
        _state = State.Teia;
        _anim.Play("Stoped");
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.isKinematic = true;
        traped = true;
    }

    public void TeiaStartMove() {
        _anim.Play("Walking");
        _state = State.Moving;
        _rigidbody.isKinematic = false;
        traped = false;
    }

    /***************************************/
    //COLLISSION
    void OnTriggerEnter2D(Collider2D other) {
        // Once finished by death or completion, no trigger can count a part or kill again.
        if (finished) {
            return;
        }

        // A collider with both components counts only as an Objective.
        if(other.GetComponent<Objective>() != null) {
            other.GetComponent<Objective>().GetPart();
        } else if (other.GetComponent<BaseEnemy>() != null) {
            Death();
        }
    }

    void OnDestroy() {
        // Clearing the static field makes the null checks in other scripts, such as Cannon, see no
        // character after this object is destroyed.
        _character = null;
    }
}
