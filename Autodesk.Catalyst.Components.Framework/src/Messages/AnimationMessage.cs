/*
 * Base for messages that animate over time: each Process call turns the time elapsed since
 * TimeCreated into a parameter from 0 to 1 and hands it to the subclass's ProcessAnimation.
 * Lifespan decides whether the parameter runs once over Period milliseconds or repeats every
 * Period. Interpolation then reshapes it as a step or a sine ease. PreProcessAnimation runs before
 * the first ProcessAnimation, PostProcessAnimation runs on a call that returns true, and Process
 * returns true only once a Period-lifespan animation has passed its end.
 */
using System;

namespace Autodesk.Catalyst.Components.Framework.Messages
{
    public abstract class AnimationMessage : Message
    {
        bool mPreProcessed;
        AnimatedMessageLifespan mLifespan;
        AnimatedMessageInterpolation mInterpolation;
        int mPeriod;
        public abstract void ProcessAnimation(double parameter);

        public AnimationMessage()
        {
            mPeriod = 500;
            mLifespan = AnimatedMessageLifespan.Period;
            mInterpolation = AnimatedMessageInterpolation.Sine;
        }

        public AnimationMessage(int period)
        {
            mPeriod = period;
            mLifespan = AnimatedMessageLifespan.Period;
            mInterpolation = AnimatedMessageInterpolation.Sine;
        }

        public AnimationMessage(
             AnimatedMessageLifespan lifespan, 
             AnimatedMessageInterpolation interpolation, 
             int period)
        {
            mPeriod = period;
            mLifespan = lifespan;
            mInterpolation = interpolation;
        }


        public virtual void PreProcessAnimation()
        { }

        public virtual void PostProcessAnimation()
        { }

        public AnimatedMessageLifespan Lifespan
        {
            get
            {
                return mLifespan;
            }
        }

        public AnimatedMessageInterpolation Interpolation
        {
            get
            {
                return mInterpolation;
            }
        }

        public int Period
        {
            get
            {
                return mPeriod;
            }
        }

        override public bool Process()
        {
            bool ret = false;

            DateTime lTimeNow = System.DateTime.Now;
            TimeSpan lDiff = lTimeNow - TimeCreated;
            // Only the minute, second and millisecond components are summed, so whole hours drop
            // out; 1 min 2.25 s gives 62250.
            int lDelta = lDiff.Milliseconds + lDiff.Seconds * 1000 + lDiff.Minutes * 60 * 1000;

            double lParameter = 0;

            switch (Lifespan)
            {
                case AnimatedMessageLifespan.Period:
                    {
                        // The test is strictly greater: at exactly Period the parameter is already
                        // 1.0, but the animation is not reported finished until a later call.
                        if (lDelta > Period)
                        {
                            ret = true;
                            lParameter = 1.0;
                        }
                        else
                        {
                            lParameter = (double)lDelta / (double)Period;
                        }
                        break;
                    }
                case AnimatedMessageLifespan.Infinite:
                    {
                        ret = false;
                        // The remainder restarts each cycle: with Period 500 and 1200 ms elapsed,
                        // 200/500 gives 0.4, and ret stays false, so the message never finishes by
                        // itself.
                        lParameter = (double)(lDelta % Period) / (double)Period;
                        break;
                    }
            }

            switch (Interpolation)
            {
                case AnimatedMessageInterpolation.Step:
                    {
                        lParameter = (lParameter < 0.5) ? 0 : 1.0;
                        break;
                    }
                case AnimatedMessageInterpolation.Sine:
                    {
                        // Maps 0..1 onto half a sine wave that starts at its trough, easing in and
                        // out: 0 gives 0, 0.25 gives about 0.146, 0.5 gives 0.5 and 1 gives 1.
                        lParameter = (Math.Sin((lParameter * Math.PI) - (Math.PI / 2.0)) + 1.0) / 2.0;
                        break;
                    }
            }

            // The flag makes PreProcessAnimation run once, on the first Process call, before any
            // parameter reaches the subclass.
            if (!mPreProcessed)
            {
                PreProcessAnimation();
                mPreProcessed = true;
            }

            ProcessAnimation(lParameter);

            if (ret)
            {
                PostProcessAnimation();
            }

            return ret;
        }
    }
}
