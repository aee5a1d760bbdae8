using System;

namespace Impression.Animations
{
    /// <summary>
    /// 1차원 회전각이 from과 to값 사이에서 달맞 EaseType으로 변화합니다.
    /// RotateType에 따라 최초 각도에서의 시계,반시계방향으로 회전합니다.(기본값은 최단경로)
    /// </summary>
    public class AngleTween : Tween<float>
    {
        /// <summary>
        /// 각의 회전방향을 나타냅니다.
        /// </summary>
        public RotateType RotateType { get; private set; }

        /// <summary>
        /// AngleTween 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="from">애니메이션이 실행될 때 시작할 값</param>
        /// <param name="to">애니메이션이 실행될 때 종료할 값</param>
        /// <param name="duration">애니메이션의 실행시간(초)</param>
        /// <param name="easeType">애니메이션의 속도 변화를 정의하는 EaseType</param>
        public AngleTween( float from , float to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        /// <summary>
        /// AngleTween 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="from">애니메이션이 실행될 때 시작할 값</param>
        /// <param name="to">애니메이션이 실행될 때 종료할 값</param>
        /// <param name="duration">애니메이션의 실행시간</param>
        /// <param name="easeType">애니메이션의 속도 변화를 정의하는 EaseType</param>
        public AngleTween( float from , float to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        /// <summary>
        /// Tween값의 회전방향을 지정합니다.
        /// </summary>
        /// <param name="rotateType">RotateType</param>
        public void SetRotate( RotateType rotateType )
        {
            // Only stores the type; nothing here recomputes the transition, so it applies from the
            // next UpdateTransition call.
            RotateType = rotateType;
        }

        /// <summary>
        /// 위치를 계산합니다.
        /// </summary>
        /// <param name="elapsedTime">currentTime - startTime</param>
        /// <param name="from">시작 값</param>
        /// <param name="transition">목표 값</param>
        /// <param name="duration">애니메이션이 실행될 시간</param>
        /// <returns>계산된 위치</returns>
        protected override float UpdatePosition( float elapsedTime , float from , float transition ,
                                               float duration )
        {
            return Ease.Invoke( elapsedTime , from , transition , duration );
        }

        /// <summary>
        /// 마지막 위치를 계산합니다.
        /// </summary>
        /// <param name="from">시작 값</param>
        /// <param name="transition">목표 값</param>
        /// <returns>최종 계산 위치</returns>
        protected override float UpdateEndPosition( float from , float transition )
        {
            return from + transition;
        }

        /// <summary>
        /// Transition값을 갱신합니다.
        /// </summary>
        /// <param name="to">계산된 최종 위치, 지정된 값</param>
        /// <param name="from">시작 값</param>
        /// <returns></returns>
        protected override float UpdateTransition( float to , float from )
        {
            // Shortest path wraps the target, then turns the other way round whenever the plain
            // difference is larger than 180 degrees.
            if ( RotateType == RotateType.Short )
            {
                // Only targets above 360 are wrapped, e.g. 725 becomes 5; a target of 360, a
                // negative target and from are left as they are.
                if ( to > 360f )
                    to = to % 360f;

                var transition = to - from;

                var temp = transition > 0 ? transition : -transition;
                // Example: from 10 to 300 gives 290; its size exceeds 180, so the turn becomes -70
                // and the angle runs from 10 to -60. A difference of exactly 180 keeps its sign.
                if ( temp > 180f )
                {
                    transition = transition > 0
                                    ? -( 360f - temp )
                                    : ( 360f - temp );
                }

                // The end value from + transition can lie outside 0 to 360, as with -60 above.
                return transition;
            }
            return to - from;
        }
    }
}
