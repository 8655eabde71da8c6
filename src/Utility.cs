using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// Utility meethods required throughout the project
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Takes a vector and returns the angle it represents.
        /// </summary>
        /// <param name="vector">A 2D vector to convert.</param>
        /// <returns>The angle represented by the vector.</returns>
        public static float VectorToAngle(Vector2 vector)
        {
            // Atan2 returns radians between -Pi and Pi, and a zero vector gives 0.
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Takes an angle and returns a vector that represents it.
        /// </summary>
        /// <param name="angle">The angle to convert.</param>
        /// <returns>A 2D vector representing the angle.</returns>
        public static Vector2 AngleToVector(float angle)
        {
            // This always gives a unit vector. An angle of 0 gives (1, 0).
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Increments or decrements the current angle toward the desired angle, up
        /// to a maximum of the parameter turnSpeed.
        /// </summary>
        /// <param name="desiredAngle">The angle to face.</param>
        /// <param name="currentAngle">The current angle.</param>
        /// <param name="turnSpeed">The maximum turn speed.</param>
        /// <returns>An adjusted angle.</returns>
        public static float TurnToFace(bool lbUsingDegrees, float desiredAngle, float currentAngle, float turnSpeed)
        {
            // In degree mode all three inputs are converted, and the result is converted back to
            // degrees between -180 and 180.
            if (lbUsingDegrees)
            {
                currentAngle = MathHelper.ToRadians(currentAngle);
                desiredAngle = MathHelper.ToRadians(desiredAngle);
                turnSpeed = MathHelper.ToRadians(turnSpeed);
            }
            // Wrapping makes the turn take the short way round. For example, desired 170 and
            // current -170 degrees give -20, which a speed of 5 clamps to -5, so the result is
            // -175.
            float difference = WrapAngle(desiredAngle - currentAngle);
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            if (lbUsingDegrees)
            { return MathHelper.ToDegrees(WrapAngle(currentAngle + difference)); }
            return WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// Uses modulo division to cause the angle to wrap around.
        /// </summary>
        /// <param name="radians">The angle to wrap.</param>
        /// <returns>An equivalent angle in the range -PI to PI.</returns>
        private static float WrapAngle(float radians)
        {
            // The loops step by one full turn at a time, so the cost grows with how many turns
            // away the input is. NaN passes through unchanged.
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }
     }
}
