/*
 * Moves a value of type T from a start toward an end over a duration, one Update call at a time.
 * Tween<T> keeps the start, the offset to the end (transition) and the elapsed time. Each Update
 * advances the clock, has the subclass blend every component through the chosen easing delegate,
 * and reports progress through the Updating callback. When the clock reaches the duration, the
 * value snaps to start plus offset. The loop mode then decides whether to finish or to restart,
 * reversing direction first for Pingpong. Vector2Tween, Vector3Tween and Vector4Tween supply the
 * per-component arithmetic.
 */
using System;
using Impression.Animations.Easing;

namespace Impression.Animations
{
    /// <summary>
    /// Lets callers drive tweens of any value type through one type; in Tween&lt;T&gt; the Set
    /// methods return the same instance, so calls can be chained.
    /// </summary>
    public interface ITween
    {
        Type TargetType { get; }
        float Duration { get; }
        EaseUpdater Ease { get; }
        EaseType EaseType { get; }
        LoopType LoopType { get; }
        bool Paused { get; }
        bool Finished { get; }
        object Target { get; }

        /// <summary>
        /// deltaTime must use the same unit as Duration, which is seconds when the duration comes
        /// from a TimeSpan.
        /// </summary>
        void Update(float deltaTime, float time);
        ITween SetTarget(object target);
        ITween SetEase(EaseType easeType);
        /// <summary>
        /// numLoop is kept only for Loop and Pingpong; with the default of -1 those modes repeat
        /// until stopped.
        /// </summary>
        ITween SetLoop(LoopType loopType, int numLoop = -1);
        ITween SetDuration(float duration);
        ITween SetDuration(TimeSpan duration);
        void Reset();
        void Start();
        void Stop();
        void Restart();
        void Pause();
        void Reverse();
    }

    public abstract class Tween<T> : ITween
    {
        private T position;
        private T from;
        /// <summary>
        /// Offset from from to the end value, not the end value itself; To and UpdateEndPosition
        /// add it back. A Vector2 tween from (1,1) to (4,5) holds (3,4).
        /// </summary>
        private T transition;
        private float duration;

        /// <summary>
        /// Clamped to duration when a pass ends, so it stays within 0..duration unless SetDuration
        /// later shrinks duration.
        /// </summary>
        private float elapsedTime;

        private bool paused;
        private bool finished;

        private EaseUpdater ease;
        private EaseType easeType;
        private LoopType loopType;

        /// <summary>
        /// Number of passes before finishing: 1 for Default and Once, otherwise the count given to
        /// SetLoop.
        /// </summary>
        private int numLoop = 1;
        /// <summary>
        /// Passes completed in the current looping run; reset to 0 on finish and by SetLoop.
        /// </summary>
        private int progressLoop = 0;
        /// <summary>
        /// Fraction of the pass elapsed, handed to Updating; it is exactly 1 on the last report of
        /// a pass.
        /// </summary>
        private float percentage;
        private object target;

        /// <summary>
        /// The callbacks are public fields that callers may replace or clear at any time; each one
        /// is null-checked before it is invoked.
        /// </summary>
        public Action Started;
        public Action Completed;
        /// <summary>
        /// Raised at the end of every looping pass that does not finish the tween.
        /// </summary>
        public Action TargetCompleted;
        /// <summary>
        /// Receives the tween, the new position, the percentage and the time value passed to
        /// Update.
        /// </summary>
        public Action<ITween, T, float, float> Updating;

        #region Easing property

        /// <summary>
        /// Each easing delegate is created once and shared by all tweens of the same closed generic
        /// type, so SetEase allocates nothing.
        /// </summary>
        private static EaseUpdater EaseLinear = Linear.Ease;
        private static EaseUpdater EaseInBack = Back.EaseIn;
        private static EaseUpdater EaseOutBack = Back.EaseOut;
        private static EaseUpdater EaseInOutBack = Back.EaseInOut;
        private static EaseUpdater EaseInBounce = Bounce.EaseIn;
        private static EaseUpdater EaseOutBounce = Bounce.EaseOut;
        private static EaseUpdater EaseInOutBounce = Bounce.EaseInOut;
        private static EaseUpdater EaseInCircular = Circular.EaseIn;
        private static EaseUpdater EaseOutCircular = Circular.EaseOut;
        private static EaseUpdater EaseInOutCircular = Circular.EaseInOut;
        private static EaseUpdater EaseInCubic = Cubic.EaseIn;
        private static EaseUpdater EaseOutCubic = Cubic.EaseOut;
        private static EaseUpdater EaseInOutCubic = Cubic.EaseInOut;
        private static EaseUpdater EaseInElastic = Elastic.EaseIn;
        private static EaseUpdater EaseOutElastic = Elastic.EaseOut;
        private static EaseUpdater EaseInOutElastic = Elastic.EaseInOut;
        private static EaseUpdater EaseInExponential = Exponential.EaseIn;
        private static EaseUpdater EaseOutExponential = Exponential.EaseOut;
        private static EaseUpdater EaseInOutExponential = Exponential.EaseInOut;
        private static EaseUpdater EaseInQuadratic = Quadratic.EaseIn;
        private static EaseUpdater EaseOutQuadratic = Quadratic.EaseOut;
        private static EaseUpdater EaseInOutQuadratic = Quadratic.EaseInOut;
        private static EaseUpdater EaseInQuartic = Quartic.EaseIn;
        private static EaseUpdater EaseOutQuartic = Quartic.EaseOut;
        private static EaseUpdater EaseInOutQuartic = Quartic.EaseInOut;
        private static EaseUpdater EaseInQuintic = Quintic.EaseIn;
        private static EaseUpdater EaseOutQuintic = Quintic.EaseOut;
        private static EaseUpdater EaseInOutQuintic = Quintic.EaseInOut;
        private static EaseUpdater EaseInSinusoidal = Sinusoidal.EaseIn;
        private static EaseUpdater EaseOutSinusoidal = Sinusoidal.EaseOut;
        private static EaseUpdater EaseInOutSinusoidal = Sinusoidal.EaseInOut;

        #endregion

        #region Public property

        /// <summary>
        /// After Reverse this is the value the reversed pass starts from.
        /// </summary>
        public T From
        {
            get { return this.from; }
        }

        /// <summary>
        /// Computed from from plus transition, so after Reverse it reports the original start.
        /// </summary>
        public T To
        {
            get { return UpdateEndPosition(this.from, this.transition); }
        }

        public Type TargetType
        {
            get { return typeof (T); }
        }

        public float Duration
        {
            get { return this.duration; }
        }

        public EaseUpdater Ease
        {
            get { return ease; }
        }

        public EaseType EaseType
        {
            get { return easeType; }
        }

        public LoopType LoopType
        {
            get { return loopType; }
        }

        public object Target
        {
            get { return target; }
            private set { this.target = value; }
        }

        #endregion

        #region State property

        public T Position
        {
            get { return position; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        public bool Finished
        {
            get { return finished; }
        }

        #endregion

        /// <summary>
        /// Resolves the ease and sets the loop mode to Once, so Update can be called right away.
        /// Started is not raised here; only Start and Restart raise it.
        /// </summary>
        public Tween(T from, T to, float duration, EaseType easeType)
        {
            this.from = from;
            position = from;
            transition = UpdateTransition(to, from);
            this.duration = duration;

            paused = false;
            finished = false;
            elapsedTime = 0;

            SetEase(easeType);
            SetLoop(LoopType.Once);

            Started = null;
            Completed = null;
            TargetCompleted = null;
            Updating = null;
        }

        /// <summary>
        /// The TimeSpan is converted to fractional seconds, so deltaTime passed to Update must also
        /// be in seconds.
        /// </summary>
        public Tween(T from, T to, TimeSpan duration, EaseType easeType)
            : this(from, to, (float) duration.TotalSeconds, easeType)
        {
        }

        /// <summary>
        /// Advances the clock by deltaTime and recomputes the position. Finished and paused tweens
        /// are left untouched. The time argument is only forwarded to Updating.
        /// </summary>
        public void Update(float deltaTime, float time)
        {
            // Because elapsedTime is clamped at duration below, this third check trips only when
            // SetDuration has set duration below the time already elapsed; the tween then stays
            // where it is.
            if (finished || paused || elapsedTime > duration)
                return;

            elapsedTime += deltaTime;

            // End of a pass: the clock is clamped and the value set to exactly from + transition,
            // whatever the ease. With duration 1, elapsed 0.9 and deltaTime 0.2, elapsed becomes 1
            // and percentage 1.
            if (elapsedTime >= duration)
            {
                elapsedTime = duration;
                percentage = 1;
                position = UpdateEndPosition(from, transition);
                if (Updating != null)
                    Updating(this, Position, percentage, time);

                // Single-pass modes finish here, and Completed fires after the final Updating
                // call.
                if (loopType == LoopType.Default || loopType == LoopType.Once)
                {
                    finished = true;
                    if (Completed != null)
                        Completed();
                }
                else
                {
                    // With numLoop 3, passes end with progressLoop at 1, 2 and 3, and the third
                    // pass finishes. A count of zero or less is never incremented. With -1,
                    // progressLoop stays 0 and never matches, so the tween repeats until Stop.
                    // With 0, it matches at once and the tween finishes after one pass.
                    if (numLoop > 0)
                        progressLoop++;

                    if (progressLoop == numLoop)
                    {
                        finished = true;
                        if (Completed != null)
                            Completed();
                        // Cleared so that a later Restart runs the full count again.
                        progressLoop = 0;
                    }
                    else
                    {
                        if (TargetCompleted != null)
                            TargetCompleted();

                        // Reverse takes the end value just set as the new start and aims back at
                        // the previous start.
                        if (loopType == LoopType.Pingpong)
                            Reverse();

                        // Started is detached during Restart so a repeated pass does not raise it.
                        // Restart still clears the flags and rewinds the clock and position to the
                        // (possibly reversed) start.
                        var action = Started;
                        Started = null;
                        Restart();
                        Started = action;
                    }
                }
            }
            else
            {
                // EaseType.None leaves ease null, so the value holds at from for the whole pass
                // and jumps to the end when the pass completes.
                if (ease != null)
                    position = UpdatePosition(elapsedTime, from, transition, duration);
                else
                    position = from;

                // For example, 0.25 elapsed of a duration of 1 gives 0.25.
                percentage = elapsedTime/duration;
                if (Updating != null)
                    Updating(this, Position, percentage, time);
            }
        }

        public ITween SetTarget(object target)
        {
            Target = target;
            return this;
        }

        /// <summary>
        /// Changes the curve without touching the clock; the next Update evaluates the new ease at
        /// the current elapsed time.
        /// </summary>
        public ITween SetEase(EaseType easeType)
        {
            this.easeType = easeType;
            ease = GetEaseAction(this.easeType);
            return this;
        }

        /// <summary>
        /// Restarts the pass count but not the current pass; Default and Once ignore numLoop and
        /// use 1.
        /// </summary>
        public ITween SetLoop(LoopType loopType, int numLoop = -1)
        {
            this.loopType = loopType;

            if (this.loopType == LoopType.Default || this.loopType == LoopType.Once)
            {
                this.numLoop = 1;
            }
            else
            {
                this.numLoop = numLoop;
            }

            progressLoop = 0;

            return this;
        }

        public ITween SetDuration(TimeSpan timeSpan)
        {
            return SetDuration((float) timeSpan.TotalSeconds);
        }

        /// <summary>
        /// elapsedTime is not reset, so the current pass continues against the new length.
        /// </summary>
        public ITween SetDuration(float duration)
        {
            this.duration = duration;
            return this;
        }

        /// <summary>
        /// Rewinds to from and clears paused and finished. Transition, loop count and callbacks are
        /// kept, and Started is not raised.
        /// </summary>
        public void Reset()
        {
            percentage = 0;
            elapsedTime = 0;
            position = from;
            paused = false;
            finished = false;
        }

        /// <summary>
        /// this.from must be assigned before Reset(to) runs, because that call measures the
        /// transition from it.
        /// </summary>
        public void Reset(T from, T to)
        {
            position = from;
            this.from = from;
            Reset(to);
        }

        /// <summary>
        /// The transition is measured from the start, so the tween replays from there toward the
        /// new target.
        /// </summary>
        public void Reset(T to)
        {
            transition = UpdateTransition(to, from);
            Reset();
        }

        /// <summary>
        /// Makes the current position the new start and aims at the old start: transition becomes
        /// old from minus position. Reversing a (0,0) to (10,0) tween at its end gives from (10,0)
        /// and transition (-10,0). Position and the paused and finished flags are unchanged.
        /// </summary>
        public void Reverse()
        {
            percentage = 0;
            elapsedTime = 0;
            transition = UpdateTransition(from, position);
            from = position;
        }

        /// <summary>
        /// Started fires before the state is rewound, so a Started handler still sees the old
        /// position and elapsed time.
        /// </summary>
        public void Restart()
        {
            Start();
            Reset();
        }

        /// <summary>
        /// Does not rewind. After Pause or Stop, the next Update continues from the current elapsed
        /// time.
        /// </summary>
        public void Start()
        {
            paused = false;
            finished = false;

            if (Started != null)
                Started();
        }

        /// <summary>
        /// Halts updates without raising Completed, and the position stays where it was.
        /// </summary>
        public void Stop()
        {
            finished = true;
            paused = false;
        }

        public void Pause()
        {
            finished = false;
            paused = true;
        }

        /// <summary>
        /// Subclasses supply the arithmetic: blend from by transition at elapsedTime, form the end
        /// value, and form the offset between two values. UpdateTransition takes to first, then
        /// from.
        /// </summary>
        protected abstract T UpdatePosition(float elapsedTime, T from, T transition, float duration);
        protected abstract T UpdateEndPosition(T from, T transition);
        protected abstract T UpdateTransition(T to, T from);

        /// <summary>
        /// Maps an EaseType to a cached delegate. None yields null, which Update treats as no
        /// easing. Linear, and any value not listed, falls to the default linear delegate.
        /// </summary>
        private static EaseUpdater GetEaseAction(EaseType easeType)
        {
            switch (easeType)
            {
                case EaseType.InBack:
                    return EaseInBack;
                case EaseType.OutBack:
                    return EaseOutBack;
                case EaseType.InOutBack:
                    return EaseInOutBack;
                case EaseType.InBounce:
                    return EaseInBounce;
                case EaseType.OutBounce:
                    return EaseOutBounce;
                case EaseType.InOutBounce:
                    return EaseInOutBounce;
                case EaseType.InCircular:
                    return EaseInCircular;
                case EaseType.OutCircular:
                    return EaseOutCircular;
                case EaseType.InOutCircular:
                    return EaseInOutCircular;
                case EaseType.InCubic:
                    return EaseInCubic;
                case EaseType.OutCubic:
                    return EaseOutCubic;
                case EaseType.InOutCubic:
                    return EaseInOutCubic;
                case EaseType.InElastic:
                    return EaseInElastic;
                case EaseType.OutElastic:
                    return EaseOutElastic;
                case EaseType.InOutElastic:
                    return EaseInOutElastic;
                case EaseType.InExponential:
                    return EaseInExponential;
                case EaseType.OutExponential:
                    return EaseOutExponential;
                case EaseType.InOutExponential:
                    return EaseInOutExponential;
                case EaseType.InQuadratic:
                    return EaseInQuadratic;
                case EaseType.OutQuadratic:
                    return EaseOutQuadratic;
                case EaseType.InOutQuadratic:
                    return EaseInOutQuadratic;
                case EaseType.InQuartic:
                    return EaseInQuartic;
                case EaseType.OutQuartic:
                    return EaseOutQuartic;
                case EaseType.InOutQuartic:
                    return EaseInOutQuartic;
                case EaseType.InQuintic:
                    return EaseInQuintic;
                case EaseType.OutQuintic:
                    return EaseOutQuintic;
                case EaseType.InOutQuintic:
                    return EaseInOutQuintic;
                case EaseType.InSinusoidal:
                    return EaseInSinusoidal;
                case EaseType.OutSinusoidal:
                    return EaseOutSinusoidal;
                case EaseType.InOutSinusoidal:
                    return EaseInOutSinusoidal;
                case EaseType.None:
                    return null;
                default:
                    return EaseLinear;
            }
        }
    }

    public class Vector2Tween : Tween<Vector2>
    {
        public Vector2Tween(Vector2 from, Vector2 to, float duration, EaseType easeType)
            : base(from, to, duration, easeType)
        {
        }

        public Vector2Tween(Vector2 from, Vector2 to, TimeSpan duration, EaseType easeType)
            : base(from, to, duration, easeType)
        {
        }

        protected override Vector2 UpdatePosition(float elapsedTime, Vector2 from, Vector2 transition, float duration)
        {
            // Ease is this tween's EaseUpdater property, invoked once per component with the same
            // timing. Update calls this method only when the ease is not null.
            return new Vector2(Ease(elapsedTime, from.X, transition.X, duration),
                Ease(elapsedTime, from.Y, transition.Y, duration));
        }

        protected override Vector2 UpdateEndPosition(Vector2 from, Vector2 transition)
        {
            return from + transition;
        }

        protected override Vector2 UpdateTransition(Vector2 to, Vector2 from)
        {
            return to - from;
        }
    }

    /// <summary>
    /// Same per-component scheme as Vector2Tween, with an added Z component.
    /// </summary>
    public class Vector3Tween : Tween<Vector3>
    {
        public Vector3Tween(Vector3 from, Vector3 to, float duration, EaseType easeType)
            : base(from, to, duration, easeType)
        {
        }

        public Vector3Tween(Vector3 from, Vector3 to, TimeSpan duration, EaseType easeType)
            : base(from, to, duration, easeType)
        {
        }

        protected override Vector3 UpdatePosition(float elapsedTime, Vector3 from, Vector3 transition, float duration)
        {
            return new Vector3(Ease(elapsedTime, from.X, transition.X, duration), Ease(elapsedTime, from.Y, transition.Y, duration), Ease(elapsedTime, from.Z, transition.Z, duration));
        }

        protected override Vector3 UpdateEndPosition(Vector3 from, Vector3 transition)
        {
            return from + transition;
        }

        protected override Vector3 UpdateTransition(Vector3 to, Vector3 from)
        {
            return to - from;
        }
    }

    /// <summary>
    /// Same per-component scheme as Vector2Tween, with added Z and W components.
    /// </summary>
    public class Vector4Tween : Tween<Vector4>
    {
        public Vector4Tween(Vector4 from, Vector4 to, float duration, EaseType easeType)
            : base(from, to, duration, easeType)
        {
        }

        public Vector4Tween(Vector4 from, Vector4 to, TimeSpan duration, EaseType easeType)
            : base(from, to, duration, easeType)
        {
        }

        protected override Vector4 UpdatePosition(float elapsedTime, Vector4 from, Vector4 transition, float duration)
        {
            return new Vector4(Ease(elapsedTime, from.X, transition.X, duration), Ease(elapsedTime, from.Y, transition.Y, duration), Ease(elapsedTime, from.Z, transition.Z, duration), Ease(elapsedTime, from.W, transition.W, duration));
        }

        protected override Vector4 UpdateEndPosition(Vector4 from, Vector4 transition)
        {
            return from + transition;
        }

        protected override Vector4 UpdateTransition(Vector4 to, Vector4 from)
        {
            return to - from;
        }
    }
}
