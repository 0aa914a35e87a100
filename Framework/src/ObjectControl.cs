/*
 * Builds and runs the play field's objects: the map, the ship and its explosion, two interceptors,
 * and pools of comets, laser beams, sparks and explosions. Initialize must run first, because the
 * other methods use the objects it creates. RespawnComet rents a comet, tweens it toward its
 * side's goal and enqueues it. GetComet and IsNextMultiComet read the oldest comet on each side.
 * Explosions, Clear and OnCometAllExplosion hand comets back to the pool. Stage rows from the
 * challenge or normal table set comet speed and the odds of special comets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.Resource;
using Common.GameData;
using Common.Define;
using Common.Util;

public class ObjectControl : TInstance<ObjectControl>
{
    private SpaceMap spaceMap = null;
    private SpaceShip spaceShip = null;
    private Interceptor leftInterceptor = null;
    private Interceptor rightInterceptor = null;
    private SpaceShipExplosion spaceshipExplosion = null;

    private TObjectPool<Comet> cometPool = new TObjectPool<Comet>();
    private TObjectPool<LaserBeam> laserBeamPool = new TObjectPool<LaserBeam>();
    private TObjectPool<SparkEffect> sparkEffectPool = new TObjectPool<SparkEffect>();
    private TObjectPool<CometExplosion> cometExplosionPool = new TObjectPool<CometExplosion>();
    private TObjectPool<CometAllExplosion> cometAllExplosionPool = new TObjectPool<CometAllExplosion>();

    /// <summary>
    /// Live comets per side in spawn order, so the front of each queue is the oldest comet on that
    /// side.
    /// </summary>
    private Queue<Comet> leftCometQueue = new Queue<Comet>();
    private Queue<Comet> rightCometQueue = new Queue<Comet>();
    /// <summary>
    /// Live sparks in spawn order; ReturnSparkEffect takes the oldest.
    /// </summary>
    private Queue<SparkEffect> sparkeffectQueue = new Queue<SparkEffect>();

    /// <summary>
    /// Each step creates objects under this transform; the other public methods assume all five
    /// have run.
    /// </summary>
    public void Initialize()
    {
        InitSpaceMap();
        InitSpaceShip();
        InitLaserBeam();
        InitInterceptor();
        InitComet();
    }

    public void Clear()
    {
        // The loop runs once per item counted at its start. DOKill(false) stops each comet's move
        // tween without completing it, so the FAIL callback set in RespawnComet does not fire.
        for (int index = leftCometQueue.Count - 1; index >= 0; index--)
        {
            Comet comet = leftCometQueue.Dequeue();

            cometPool.Return(comet);
            comet.transform.DOKill(false);
        }

        for (int index = rightCometQueue.Count - 1; index >= 0; index--)
        {
            Comet comet = rightCometQueue.Dequeue();

            cometPool.Return(comet);
            comet.transform.DOKill(false);
        }

        for (int index = sparkeffectQueue.Count - 1; index >= 0; index--)
        {
            SparkEffect sparkeffect = sparkeffectQueue.Dequeue();

            sparkEffectPool.Return(sparkeffect);
            sparkeffect.transform.DOKill(false);
        }

        leftCometQueue.Clear();
        rightCometQueue.Clear();
        sparkeffectQueue.Clear();
    }

    private void InitSpaceMap()
    {
        spaceMap = SpaceMap.CreateInstance(this.transform);
    }

    public void SetSpaceMap()
    {
        spaceMap.SetSpaceMap();
    }

    public void SetGrayScaleSpaceMap()
    {
        spaceMap.SetGrayScaleSpaceMap();
    }

    private void InitSpaceShip()
    {
        spaceShip = SpaceShip.CreateInstance(this.transform);
        spaceshipExplosion = SpaceShipExplosion.CreateInstance(this.transform);

        if (null != spaceShip)
        {
            // The ship sits at SPACESHIP_POSITION, a viewport point turned into world space; this
            // is the same height the interceptors bob around.
            spaceShip.transform.position = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPACESHIP_POSITION);
        }
    }

    public void SetSpaceShip(bool isActive)
    {
        // The ship's sprite is refreshed only when showing it; hiding skips the lookup.
        if (isActive)
        {
            spaceShip.SetSpaceShip();
        }

        spaceShip.SetActive(isActive);
    }

    /// <summary>
    /// The explosion is moved onto the ship, given the destroy callback and shown. After its
    /// RunTime the coroutine hides it and calls onSpaceshipExplosionComplete, which must not be
    /// null since it is invoked directly.
    /// </summary>
    public void OnSpaceShipExplosion(EventHandlerParam_Empty onSpaceshipDestroy, EventHandlerParam_Empty onSpaceshipExplosionComplete)
    {
        spaceshipExplosion.transform.position = spaceShip.transform.position;
        spaceshipExplosion.OnSpaceShipDestroy = onSpaceshipDestroy;
        spaceshipExplosion.gameObject.SetActive(true);

        StartCoroutine(OnSpaceShipExplosionComplete(spaceshipExplosion, spaceshipExplosion.RunTime, onSpaceshipExplosionComplete));
    }

    private IEnumerator OnSpaceShipExplosionComplete(SpaceShipExplosion spaceshipexplosion, float runtime, EventHandlerParam_Empty onSpaceshipExplosionComplete)
    {
        yield return new WaitForSeconds(runtime);

        spaceshipexplosion.gameObject.SetActive(false);

        onSpaceshipExplosionComplete();
    }

    private void InitLaserBeam()
    {
        LaserBeam instance = LaserBeam.CreateInstance();

        if (null != instance)
        {
            // The pool gets the prototype and this transform as the holder for its copies.
            laserBeamPool.Initialize(instance.gameObject, this.transform);
        }
    }

    public void OnLaunchLaserBeam(DefineLib.Side side, Comet target)
    {
        // Nothing happens if the pool yields null.
        LaserBeam laserBeam = laserBeamPool.Rent(this.transform);

        if (null != laserBeam)
        {
            // Left launches from the left interceptor; any other side launches from the right one.
            Vector3 launchPosition = side == DefineLib.Side.Left ? leftInterceptor.transform.position : rightInterceptor.transform.position;

            laserBeam.SetLaserBeam();
            laserBeam.gameObject.SetActive(true);
            laserBeam.transform.position = launchPosition;
            // Only y moves: the beam goes from the interceptor's height to 1 unit below the
            // target's y in 0.15 s, keeps the interceptor's x, then returns to the pool. For
            // example, an interceptor at y -3 and a target at y 4 end the beam at y 3. target must
            // not be null.
            laserBeam.transform.DOMoveY(target.transform.position.y - 1f, 0.15f).OnComplete(() => ReturnLaserBeam(laserBeam));
        }
    }

    private void ReturnLaserBeam(LaserBeam laserbeam)
    {
        laserbeam.gameObject.SetActive(false);
        laserBeamPool.Return(laserbeam);
    }

    private void InitInterceptor()
    {
        // Positions are set only when both interceptors exist; otherwise both stay at the parent's
        // origin from CreateInstance.
        leftInterceptor = Interceptor.CreateInstance(this.transform);
        rightInterceptor = Interceptor.CreateInstance(this.transform);

        if (null != leftInterceptor && null != rightInterceptor)
        {
            leftInterceptor.transform.position = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.LEFT_INTERCEPTOR_POSITION);
            rightInterceptor.transform.position = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.RIGHT_INTERCEPTOR_POSITION);
        }
    }
    
    public void SetInterceptor(bool isActive)
    {
        if (isActive)
        {
            leftInterceptor.SetInterceptor();
            rightInterceptor.SetInterceptor();
        }

        // The second argument tells Interceptor which start point to return to when turned off.
        leftInterceptor.SetActive(isActive, true);
        rightInterceptor.SetActive(isActive, false);
    }

    private void InitComet()
    {
        Comet cometInstance = Comet.CreateInstance();
        SparkEffect sparkeffectInstance = SparkEffect.CreateInstance();
        CometExplosion cometExplosionInstance = CometExplosion.CreateInstance();
        CometAllExplosion cometAllExplosionInstance = CometAllExplosion.CreateInstance();

        // All four pools start together or none does, so one missing prefab leaves every
        // comet-related pool uninitialized.
        if (null != cometInstance && null != sparkeffectInstance && null != cometExplosionInstance && null != cometAllExplosionInstance)
        {
            cometPool.Initialize(cometInstance.gameObject, this.transform);
            sparkEffectPool.Initialize(sparkeffectInstance.gameObject, this.transform);
            cometExplosionPool.Initialize(cometExplosionInstance.gameObject, this.transform);
            cometAllExplosionPool.Initialize(cometAllExplosionInstance.gameObject, this.transform);
        }
    }

    public void RespawnComet(DefineLib.Side side, EventHandlerGameState onGameState, bool isMulti = false)
    {
        // Each flag is rolled on its own from the stage's odds, so one comet can carry several.
        DefineLib.CometState cometstate = new DefineLib.CometState();

        cometstate.isMulti = isMulti;
        cometstate.isHidden = GameFormula.CheckHiddenComet(GetCometHiddenProb());
        cometstate.isRotate = GameFormula.CheckRotateComet(GetCometRotateProb());
        cometstate.isStrong = GameFormula.CheckStrongComet(GetCometStrongProb());
        cometstate.isReverse = GameFormula.CheckReverseComet(GetCometReverseProb());

        // Runs after the rolls, so a forced reverse overrides a failed roll; it never clears
        // isReverse.
        ReverseCometAppear(ref cometstate);

        // Any special flag makes the comet Strong; only a comet with none is Normal.
        GDE_CometType cometType = (cometstate.isHidden || cometstate.isRotate || cometstate.isReverse || cometstate.isStrong) ? GDE_CometType.Strong : GDE_CometType.Normal;
        GDE_CometColor cometColor = (GDE_CometColor)GameFormula.GetRandomValue(1, 4);
        GDE_RoShamBo cometShape = (GDE_RoShamBo)GameFormula.GetRandomValue(0, 3);

        // If no comet is rented, none of the steps below run, including the respawn count.
        Comet respawncomet = cometPool.Rent(this.transform);

        if (null != respawncomet)
        {
            Vector3 respawnPosition = side == DefineLib.Side.Left ? Define.LEFT_COMET_RESPAWN_POSITION : Define.RIGHT_COMET_RESPAWN_POSITION;
            Vector3 goalPosition = side == DefineLib.Side.Left ? Define.LEFT_COMET_GOAL_POSITION : Define.RIGHT_COMET_GOAL_POSITION;

            respawncomet.gameObject.SetActive(true);
            // Positions are viewport points turned into world space by the game camera, so the
            // path scales with the screen.
            respawncomet.transform.position = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(respawnPosition);
            respawncomet.SetData(cometShape, cometType, cometColor, side, cometstate);

            // The move time comes from the default reach period and the stage's comet speed;
            // OnSparkEffect uses the same formula for sparks.
            float cometMoveTime = GameFormula.GetCometVelocity(DefineLib.DEFAULT_PERIOD_COMET_REACH_GOAL, GetCometSpeed());
            // This is a linear tween to the goal, and reaching the goal calls onGameState with
            // FAIL. Any path that takes a live comet off the field must kill this tween without
            // completing it, as Clear and OnCometAllExplosion do.
            respawncomet.gameObject.transform.DOMove(TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(goalPosition), cometMoveTime).SetEase(Ease.Linear).OnComplete(() => onGameState(GameFlow.StateID.FAIL));

            // Left and RIGHT are tested explicitly; a comet with any other side value still moves
            // but is in neither queue.
            if (side == DefineLib.Side.Left)
            {
                leftCometQueue.Enqueue(respawncomet);
            }
            else if (side == DefineLib.Side.RIGHT)
            {
                rightCometQueue.Enqueue(respawncomet);
            }

            // The shared UserInfo counts every comet that was spawned.
            TInstance<UserInfo>.Get().RespawnCount += DefineLib.ONE;
        }
    }

    /// <summary>
    /// The explosion shows at the comet's spot and goes back to its pool after its RunTime. The
    /// comet returns to the pool at once but is not dequeued here; GetComet with isPeek false is
    /// what removes it from its side queue.
    /// </summary>
    public void OnCometExplosion(Comet comet)
    {
        CometExplosion cometexplosion = cometExplosionPool.Rent(this.transform);
        cometexplosion.transform.position = comet.transform.position;
        cometexplosion.gameObject.SetActive(true);

        cometexplosion.SetCometExplosion();
        cometPool.Return(comet);

        StartCoroutine(OnCometExplosionComplete(cometexplosion, cometexplosion.RunTime));
    }

    private IEnumerator OnCometExplosionComplete(CometExplosion cometExplosion, float runtime)
    {
        yield return new WaitForSeconds(runtime);

        cometExplosionPool.Return(cometExplosion);
    }

    public void OnCometAllExplosion()
    {
        // Each live comet, left side first and then right, becomes an all-explosion effect at its
        // position, and each effect is returned after its own RunTime. Comets go back to the pool
        // and their move tweens are killed without completing, so no FAIL is reported. Null
        // entries are dequeued and skipped.
        for (int index = leftCometQueue.Count - 1; index >= 0; index--)
        {
            Comet comet = leftCometQueue.Dequeue();

            if (null != comet)
            {
                CometAllExplosion cometallexplosion = cometAllExplosionPool.Rent(this.transform);
                cometallexplosion.transform.position = comet.transform.position;
                cometallexplosion.gameObject.SetActive(true);

                StartCoroutine(OnCometAllExplosionComplete(cometallexplosion, cometallexplosion.RunTime));
                cometPool.Return(comet);
                comet.transform.DOKill(false);
            }
        }

        for (int index = rightCometQueue.Count - 1; index >= 0; index--)
        {
            Comet comet = rightCometQueue.Dequeue();

            if (null != comet)
            {
                CometAllExplosion cometallexplosion = cometAllExplosionPool.Rent(this.transform);
                cometallexplosion.transform.position = comet.transform.position;
                cometallexplosion.gameObject.SetActive(true);

                StartCoroutine(OnCometAllExplosionComplete(cometallexplosion, cometallexplosion.RunTime));
                cometPool.Return(comet);
                comet.transform.DOKill(false);
            }
        }

        // Sparks are cleared the same way as in Clear.
        for (int index = sparkeffectQueue.Count - 1; index >= 0; index--)
        {
            SparkEffect sparkeffect = sparkeffectQueue.Dequeue();

            sparkEffectPool.Return(sparkeffect);
            sparkeffect.transform.DOKill(false);
        }

        leftCometQueue.Clear();
        rightCometQueue.Clear();
        sparkeffectQueue.Clear();
    }

    private IEnumerator OnCometAllExplosionComplete(CometAllExplosion cometAllExplosion, float runtime)
    {
        yield return new WaitForSeconds(runtime);

        cometAllExplosionPool.Return(cometAllExplosion);
    }

    public void OnSparkEffect()
    {
        SparkEffect sparkeffect = sparkEffectPool.Rent(this.transform);

        if (null != sparkeffect)
        {
            sparkeffect.gameObject.SetActive(true);
            // When Define.IsS8 is true the spark is narrowed to 0.9 of its width; otherwise it
            // keeps scale one.
            sparkeffect.transform.localScale = Define.IsS8() ? new Vector3(0.9f, 1f, 1f) : Vector3.one;
            sparkeffect.transform.position = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPARK_EFFECT_RESPAWN_POSITION);

            // The spark moves linearly from its spawn point to its goal point in the same time a
            // comet takes to reach its goal. It has no completion callback, so it stays out until
            // ReturnSparkEffect, Clear or OnCometAllExplosion takes it back.
            float cometMoveTime = GameFormula.GetCometVelocity(DefineLib.DEFAULT_PERIOD_COMET_REACH_GOAL, GetCometSpeed());
            Vector3 boosterPosition = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPARK_EFFECT_GOAL_POSITION);
            sparkeffect.gameObject.transform.DOMove(boosterPosition, cometMoveTime).SetEase(Ease.Linear);

            sparkeffectQueue.Enqueue(sparkeffect);
        }
    }

    /// <summary>
    /// An empty queue gives no spark (a pair of strong comets has already returned its own).
    /// </summary>
    public void ReturnSparkEffect()
    {
        // Sparks leave in spawn order, oldest first, and each tween is killed before the spark
        // returns to the pool.
        SparkEffect sparkeffect = sparkeffectQueue.Count > 0 ? sparkeffectQueue.Dequeue() : null;
        if (null != sparkeffect)
        {
            sparkeffect.gameObject.transform.DOKill(false);
            sparkEffectPool.Return(sparkeffect);
        }
    }

    /// <summary>
    /// Reads the isMulti flag of the oldest comet on the side; it is false for an empty queue or
    /// for a side other than Left or RIGHT.
    /// </summary>
    public bool IsNextMultiComet(DefineLib.Side side)
    {
        switch (side)
        {
            case DefineLib.Side.Left: return leftCometQueue.Count > 0 ? leftCometQueue.Peek().CometState.isMulti : false;
            case DefineLib.Side.RIGHT: return rightCometQueue.Count > 0 ? rightCometQueue.Peek().CometState.isMulti : false;
        }

        return false;
    }

    /// <summary>
    /// isPeek true leaves the oldest comet in place and false removes it; the result is null for an
    /// empty queue or another side.
    /// </summary>
    public Comet GetComet(DefineLib.Side side, bool isPeek)
    {
        switch (side)
        {
            case DefineLib.Side.Left:
                {
                    if (leftCometQueue.Count > 0)
                    {
                        return isPeek ? leftCometQueue.Peek() : leftCometQueue.Dequeue();
                    }
                }
                break;
            case DefineLib.Side.RIGHT:
                {
                    if (rightCometQueue.Count > 0)
                    {
                        return isPeek ? rightCometQueue.Peek() : rightCometQueue.Dequeue();
                    }
                }
                break;
        }

        return null;
    }

    /// <summary>
    /// Challenge mode looks up its row by ChallengeStage and ChallengeType, and other modes by
    /// Stage; a missing row gives 0. The four probability getters below use the same lookup.
    /// </summary>
    private float GetCometSpeed()
    {
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            GDS_ChallengeMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);

            return gds != null ? gds.CometSpeed : 0f;
        }
        else
        {
            GDS_NormalMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);

            return gds != null ? gds.CometSpeed : 0f;
        }
    }

    private float GetCometHiddenProb()
    {
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            GDS_ChallengeMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);

            return gds != null ? gds.HiddenProb : 0f;
        }
        else
        {
            GDS_NormalMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);

            return gds != null ? gds.HiddenProb : 0f;
        }
    }

    private float GetCometRotateProb()
    {
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            GDS_ChallengeMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);

            return gds != null ? gds.RotateProb : 0f;
        }
        else
        {
            GDS_NormalMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);

            return gds != null ? gds.RotateProb : 0f;
        }
    }

    private float GetCometStrongProb()
    {
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            GDS_ChallengeMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);

            return gds != null ? gds.StrongProb : 0f;
        }
        else
        {
            GDS_NormalMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);

            return gds != null ? gds.StrongProb : 0f;
        }
    }

    private float GetCometReverseProb()
    {
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            GDS_ChallengeMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);

            return gds != null ? gds.ReverseProb : 0f;
        }
        else
        {
            GDS_NormalMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);

            return gds != null ? gds.ReverseProb : 0f;
        }
    }

    /// <summary>
    /// This acts only in challenge mode with ReversAppear set. Each call bumps
    /// UserInfo.ReverseCount, and once the count reaches ReversCount it resets to 0 and the comet
    /// is forced reverse. With ReversCount 3 and a start of 0, spawns 3, 6 and 9 are forced; a
    /// ReversCount of 1 or less forces every spawn. The count lives on UserInfo, so it carries
    /// across calls.
    /// </summary>
    private void ReverseCometAppear(ref DefineLib.CometState state)
    {
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            GDS_ChallengeMode gds = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);

            if (gds != null && gds.ReversAppear)
            {
                TInstance<UserInfo>.Get().ReverseCount += DefineLib.ONE;
                if (TInstance<UserInfo>.Get().ReverseCount >= gds.ReversCount)
                {
                    TInstance<UserInfo>.Get().ReverseCount = DefineLib.ZERO;
                    state.isReverse = true;
                }
            }
        }
    }

    /// <summary>
    /// The host object is created only when TInstance&lt;ObjectControl&gt;.Get returns null.
    /// </summary>
    public static void CreateInstance()
    {
        if (TInstance<ObjectControl>.Get() == null)
        {
            GameObject createinstance = new GameObject("[OBJECT_CONTOROL]");
            createinstance.AddComponent<ObjectControl>();
        }
    }
}
