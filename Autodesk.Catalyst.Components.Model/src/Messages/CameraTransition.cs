/*
 * Animates a target camera from an initial to a final camera. PreProcessAnimation stores the
 * final-minus-initial differences of target, position, up, width, height and window size and opens
 * the change brackets; each ProcessAnimation call sets the target camera to initial plus parameter
 * times each difference and redraws its window; PostProcessAnimation closes the brackets in
 * reverse order. FinalCamera must be set before PreProcessAnimation, because the constructor sets
 * only the initial and target cameras.
 */
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Components.Model.Messages
{
    public class CameraTransition : AnimationMessage
    {
		private Vector3d mDiffTarget = Vector3d.kZeroVec;
		private Vector3d mDiffPosition = Vector3d.kZeroVec;
		private Vector3d mDiffUp = Vector3d.kZeroVec;
		private double mDiffWidth;
		private double mDiffHeight;
		private System.Drawing.Size mDiffWindowSize;
		private Objects.Camera mInitialCamera = null;
		private Objects.Camera mFinalCamera = null;
		private Objects.Camera mTargetCamera = null;

		private Framework.Objects.IOperationWrapper mOperationBracket;

		//Initial Camera parameters:
		public CameraTransition(Objects.Camera initialCamera, Objects.Camera targetCamera)
		{
			mInitialCamera = initialCamera;
			mTargetCamera = targetCamera;
		}
	
		#region mInitialCamera
		public Objects.Camera InitialCamera
		{
			get { return mInitialCamera; }
			set { mInitialCamera = value; }
		}
		#endregion

		#region mFinalCamera
		public Objects.Camera FinalCamera
		{
			get { return mFinalCamera; }
			set { mFinalCamera = value; }
		}
		#endregion

		#region mTargetCamera
		public Objects.Camera TargetCamera
		{
			get { return mTargetCamera; }
			set { mTargetCamera = value; }
		}
		#endregion

		#region OperationBracket
		public Framework.Objects.IOperationWrapper OperationBracket
		{
			get { return mOperationBracket; }
			set { mOperationBracket = value; }
		}

		#endregion

		#region Animation implementation
		public override void PreProcessAnimation()
		{
			mDiffTarget = (mFinalCamera.Target - mInitialCamera.Target);
			mDiffPosition = (mFinalCamera.Position - mInitialCamera.Position);
			mDiffUp = (mFinalCamera.Up - mInitialCamera.Up);
			mDiffWidth = (mFinalCamera.Width - mInitialCamera.Width);
			mDiffHeight = (mFinalCamera.Height - mInitialCamera.Height);
			mDiffWindowSize = (mFinalCamera.WindowSize - mInitialCamera.WindowSize);

			if (null != mOperationBracket)
			{
				mOperationBracket.BeginOperation();
			}

			mTargetCamera.BeginChange(false);

		}

		/// <summary>
		/// Each value is the initial value plus parameter times the stored difference; for example,
		/// an initial width of 10, a final width of 20 and a parameter of 0.5 give 15.
		/// </summary>
		public override void ProcessAnimation(double parameter)
		{
			mTargetCamera.BeginSuspendChange();

			mTargetCamera.Target = (mInitialCamera.Target + (mDiffTarget * parameter));
			mTargetCamera.Position = (mInitialCamera.Position + (mDiffPosition * parameter));
			// Interpolating between two unit vectors can yield a shorter vector, hence normal();
			// if the result lies along the view direction it cannot serve as an up vector, so
			// Direction crossed with Right is used instead.
			Vector3d dUp = (mInitialCamera.Up + (mDiffUp * parameter)).normal();
			if (dUp.isColinearTo(mTargetCamera.Direction))
			{
				dUp = mTargetCamera.Direction.crossProduct(mTargetCamera.Right);
			}
			mTargetCamera.Up = dUp;

			mTargetCamera.Width = (mInitialCamera.Width + (mDiffWidth * parameter));
			mTargetCamera.Height = (mInitialCamera.Height + (mDiffHeight * parameter));
			mTargetCamera.WindowSize =
			     mInitialCamera.WindowSize +
			     new System.Drawing.Size((int) (mDiffWindowSize.Width*parameter), (int) (mDiffWindowSize.Height*parameter));

			mTargetCamera.EndSuspendChange();
            this.TargetCamera.Window.Draw();
        }

		public override void PostProcessAnimation()
		{
			mTargetCamera.EndChange();

			if (null != mOperationBracket)
			{
				mOperationBracket.EndOperation();
			}
		}

		#endregion
    }
}
