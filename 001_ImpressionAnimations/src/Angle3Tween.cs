using System;

namespace Impression.Animations
{
    /// <summary>
    /// 3차원 회전각이 from과 to값 사이에서 달맞 EaseType으로 변화합니다.
    /// RotateType에 따라 최초 각도에서의 시계,반시계방향으로 회전합니다.(기본값은 최단경로)
    /// </summary>
    public class Angle3Tween : Tween<Vector3>
    {
        /// <summary>
        /// 각의 회전방향을 나타냅니다.
        /// </summary>
        public RotateType RotateType { get; private set; }

        /// <summary>
        /// Angle3Tween 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="from">애니메이션이 실행될 때 시작할 값</param>
        /// <param name="to">애니메이션이 실행될 때 종료할 값</param>
        /// <param name="duration">애니메이션의 실행시간(초)</param>
        /// <param name="easeType">애니메이션의 속도 변화를 정의하는 EaseType</param>
        public Angle3Tween( Vector3 from , Vector3 to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        /// <summary>
        /// Angle3Tween 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="from">애니메이션이 실행될 때 시작할 값</param>
        /// <param name="to">애니메이션이 실행될 때 종료할 값</param>
        /// <param name="duration">애니메이션의 실행시간</param>
        /// <param name="easeType">애니메이션의 속도 변화를 정의하는 EaseType</param>
        public Angle3Tween( Vector3 from , Vector3 to , TimeSpan duration , EaseType easeType )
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
        protected override Vector3 UpdatePosition( float elapsedTime , Vector3 from , Vector3 transition ,
                                                 float duration )
        {
            // All three axes use the transition left by UpdateTransition, so any shortest-path
            // fold is already in it.
            return new Vector3(
                Ease.Invoke( elapsedTime , from.X , transition.X , duration ) ,
                Ease.Invoke( elapsedTime , from.Y , transition.Y , duration ) ,
                Ease.Invoke( elapsedTime , from.Z , transition.Z , duration ) );
        }

        /// <summary>
        /// 마지막 위치를 계산합니다.
        /// </summary>
        /// <param name="from">시작 값</param>
        /// <param name="transition">목표 값</param>
        /// <returns>최종 계산 위치</returns>
        protected override Vector3 UpdateEndPosition( Vector3 from , Vector3 transition )
        {
            return from + transition;
        }

        /// <summary>
        /// Transition값을 갱신합니다.
        /// </summary>
        /// <param name="to">계산된 최종 위치, 지정된 값</param>
        /// <param name="from">시작 값</param>
        /// <returns></returns>
        protected override Vector3 UpdateTransition( Vector3 to , Vector3 from )
        {
            // Shortest path wraps the target, then folds any per-axis turn larger than 180 degrees
            // into the opposite direction. Each axis is folded independently.
            if ( RotateType == RotateType.Short )
            {
                // Only targets above 360 are wrapped, e.g. 370 becomes 10; a target of 360, a
                // negative target and from are left as they are.
                if ( to.X > 360 )
                    to.X = to.X % 360;
                if ( to.Y > 360 )
                    to.Y = to.Y % 360;
                if ( to.Z > 360 )
                    to.Z = to.Z % 360;

                var transition = to - from;

                var temp = transition.X > 0 ? transition.X : -transition.X;
                // Example: from 350 to 10 gives -340; its size exceeds 180, so the turn becomes
                // +20 and the axis runs from 350 to 370. A difference of exactly 180 keeps its
                // sign.
                if ( temp > 180f )
                {
                    transition.X = transition.X > 0
                                    ? -( 360f - temp )
                                    : ( 360f - temp );
                }

                temp = transition.Y > 0 ? transition.Y : -transition.Y;
                if ( temp > 180f )
                {
                    transition.Y = transition.Y > 0
                                    ? -( 360f - temp )
                                    : ( 360f - temp );
                }

                temp = transition.Z > 0 ? transition.Z : -transition.Z;
                if ( temp > 180f )
                {
                    transition.Z = transition.Z > 0
                                    ? -( 360f - temp )
                                    : ( 360f - temp );
                }

                // The end value from + transition can lie outside 0 to 360, as with 370 above.
                return transition;
            }

            // Any other RotateType turns by the plain difference, e.g. 350 to 10 turns through
            // -340.
            return to - from;
        }
    }
}
