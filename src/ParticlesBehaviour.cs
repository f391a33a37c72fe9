/*
 * Spawns dust particles that match the material of the player's platform. One instance per
 * AudioMaterial and kind (move, land, slide) is cached in a dictionary and reused. Entering the
 * Grounded state on layer 0 starts a coroutine on the player object, which keeps a move particle
 * parented to the player. It turns emission on only at speed and swaps systems when the platform
 * changes. Entering any other state stops that coroutine and detaches the move particle. Slide
 * also emits a burst, then single particles every slideDelay. UpdateLandParticle is public and
 * places a burst at the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ParticlesBehaviour : StateMachineBehaviour
{
    PlayerDot _player;
    Animator anim;
    ParticleSystem move;
    ParticleSystem land;
    ParticleSystem slide;

    Platform lastPlatform;
    int ground = Animator.StringToHash("Grounded");
    int sliding = Animator.StringToHash("Slide");
    bool isSliding;
    Coroutine lastRoutine;
    float lastSlideTime;

    /// <summary>
    /// Shared scratch copy of an emission module; setting enabled on it changes the particle system
    /// it came from.
    /// </summary>
    ParticleSystem.EmissionModule em;

    Dictionary<AudioMaterial, ParticleSystem> moveList = new Dictionary<AudioMaterial, ParticleSystem>();
    Dictionary<AudioMaterial, ParticleSystem> landList = new Dictionary<AudioMaterial, ParticleSystem>();
    Dictionary<AudioMaterial, ParticleSystem> slideList = new Dictionary<AudioMaterial, ParticleSystem>();

    public int landBurst = 15;
    public int slideBurst = 5;
    public float slideDelay;

    PlayerDot player
    {
        get
        {
            if (_player == null)
            {
                // Falls back to the scene's player when Init was not called.
                _player = PlayerDot.instance;
            }
            return _player;
        }
    }

    public void Init(PlayerDot p, Animator a)
    {
        _player = p;
        anim = a;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (layerIndex == 0 && player != null)
        {
            // The platform at state entry is stored so the particles can still be chosen and aimed
            // after the player leaves it.
            lastPlatform = player.platform;
            isSliding = false;

            if (stateInfo.shortNameHash == ground)
            {
                // A StateMachineBehaviour cannot run coroutines itself, so the loop runs on the
                // player's MonoBehaviour.
                lastRoutine = player.StartCoroutine(MoveParticles());
            }
            else
            {
                player.StopCoroutine(lastRoutine);
                StopMove();
                if (stateInfo.shortNameHash == sliding)
                {
                    UpdateSlideParticle();
                }
            }
        }
    }

    IEnumerator MoveParticles()
    {
        UpdateMoveParticle();
        yield return null;
        while (true)
        {
            if(move)
            {
                em = move.emission;
                // Emits only while the Forward parameter is above 0.5, so standing still makes no
                // dust.
                if (anim.GetFloat(PlayerDot.HashPara.forward) > 0.5f)
                {
                    em.enabled = true;
                }
                else
                {
                    em.enabled = false;
                }
            }
            // The platform is checked after rendering each frame; a change picks the new
            // material's particle and skips one frame.
            yield return new WaitForEndOfFrame();
            if (player.platform != lastPlatform)
            {
                lastPlatform = player.platform;
                UpdateMoveParticle();
                yield return null;
            }
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isSliding && (Time.time - lastSlideTime > slideDelay))
        {
            lastSlideTime = Time.time;
            // Uses the current platform's right axis, or the one stored at entry when the player
            // has no platform.
            slide.transform.forward = player.platform ?  player.platform.transform.right : lastPlatform.transform.right;
            // Lifted 0.025 units so particles start just above the ground.
            slide.transform.position = player.transform.position + Vector3.up * 0.025f;
            slide.Emit(1);
        }
    }

    void UpdateMoveParticle()
    {
        StopMove();
        if (lastPlatform && lastPlatform.soundSet.MoveParticle)
        {
            if (!moveList.TryGetValue(lastPlatform.soundSet, out move))
            {
                // The first use of a material creates and tints its particle; later uses reuse the
                // cached instance.
                move = Instantiate(lastPlatform.soundSet.MoveParticle).GetComponent<ParticleSystem>();
                move.startColor = lastPlatform.soundSet.MoveColor;
                moveList.Add(lastPlatform.soundSet, move);
            }
            // Parented at the player's origin so the dust follows the player.
            move.transform.parent = player.transform;
            move.transform.localPosition = Vector3.zero;
            move.Play();
            em = move.emission;
            // Emission starts off and the coroutine enables it when the speed is high enough.
            em.enabled = false;
        }
    }

    public void UpdateLandParticle(Platform platform)
    {
        // Turns off the previous land particle before choosing a new one.
        if (land)
        {
            em = land.emission;
            em.enabled = false;
            land = null;
        }
        if (platform && platform.soundSet.LandParticle)
        {
            if (!landList.TryGetValue(platform.soundSet, out land))
            {
                land = Instantiate(platform.soundSet.LandParticle).GetComponent<ParticleSystem>();
                land.startColor = platform.soundSet.LandColor;
                landList.Add(platform.soundSet, land);
                // Land and slide particles live under the runtime holder, so they stay where they
                // were emitted.
                land.transform.parent = RuntimeObjectHolder.instance;
            }
            land.transform.position = player.transform.position;
            em = land.emission;
            em.enabled = true;
            land.Emit(landBurst);
        }
    }

    void UpdateSlideParticle()
    {
        if (slide)
        {
            em = slide.emission;
            em.enabled = false;
            slide = null;
        }
        if (lastPlatform && lastPlatform.soundSet.SlideParticle)
        {
            if (!slideList.TryGetValue(lastPlatform.soundSet, out slide))
            {
                slide = Instantiate(lastPlatform.soundSet.SlideParticle).GetComponent<ParticleSystem>();
                slide.startColor = lastPlatform.soundSet.SlideColor;
                slideList.Add(lastPlatform.soundSet, slide);
                slide.transform.parent = RuntimeObjectHolder.instance;
            }
            slide.transform.forward = lastPlatform.transform.right;
            slide.transform.position = player.transform.position + Vector3.up * 0.025f;
            slide.Emit(slideBurst);
            // Set only when a slide particle exists, so OnStateUpdate never emits without one.
            isSliding = true;
        }
    }

    void StopMove()
    {
        if (move)
        {
            move.Stop();
            // Detached but kept in moveList, so the same instance is reused on the next grounded
            // entry.
            move.transform.parent = RuntimeObjectHolder.instance;
            move = null;
        }
    }
}
