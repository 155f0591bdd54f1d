using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
  /// <summary>
  /// This class encapsulates the framerate.
  /// </summary>
  public class Framerate : IBaseSubCamera
  {
    /// <summary>
    /// Construct the Framerate.
    /// </summary>
    public Framerate(Camera camParent)
      : base(camParent)
    {
    }

    internal Framerate()
      : base()
    {
    }

    /// <summary>
    /// With this function you can set the framerate to a desired value.
    /// </summary>
    /// <param name="f64Value">Desired framerate in [frames/second].</param>
    /// <param name="f64NewValue">Frame rate, which is set in [frames/second].</param>
    /// <returns>Status</returns>
    public Defines.Status Set(double f64Value, out double f64NewValue)
    {
      Int32 statRet = 0;
      // The driver writes the rate it actually applied into f64NewValue, which can differ from the
      // requested value.
      statRet = ApiWrapper.SetFrameRate(m_CameraHandle, f64Value, out f64NewValue);
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can set the framerate to a desired value.
    /// </summary>
    /// <param name="f64Value">Desired framerate in [frames/second].</param>
    /// <returns>Status</returns>
    public Defines.Status Set(double f64Value)
    {
      double f64NewValue;
      return this.Set(f64Value, out f64NewValue);
    }

    /// <summary>
    /// This function returns the current framerate.
    /// </summary>
    /// <param name="f64Value">Framerate in [frames/second]</param>
    /// <returns>Status</returns>
    public Defines.Status Get(out double f64Value)
    {
      Int32 statRet = 0;
      // A command code passed as the rate value makes the same native call return the current rate
      // instead of setting it.
      statRet = ApiWrapper.SetFrameRate(m_CameraHandle, (double)Framerate.ApiWrapper.Command.IS_GET_FRAMERATE, out f64Value);
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// This function returns the current fps.
    /// </summary>
    /// <param name="f64Value">current Framerate in [frames/second]</param>
    /// <returns>Status</returns>
    public Defines.Status GetCurrentFps(out double f64Value)
    {
      Int32 statRet = 0;
      // This reads the measured rate from the driver, which can differ from the configured rate.
      statRet = ApiWrapper.GetFramesPerSecond(m_CameraHandle, out f64Value);
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the properties of the frame timings.
    /// </summary>
    /// <param name="f64MinFrametime">Minimum frame time in [s]</param>
    /// <param name="f64MaxFrametime">Maximum frame time in [s].</param>
    /// <param name="f64IncFrametime">Interval value in [s].</param>
    /// <returns>Status</returns>
    public Defines.Status GetFrameTimeRange(out double f64MinFrametime, out double f64MaxFrametime, out double f64IncFrametime)
    {
      Int32 statRet = 0;

      f64MinFrametime = f64MaxFrametime = f64IncFrametime = 0;

      statRet = ApiWrapper.GetFrameTimeRange(m_CameraHandle, out f64MinFrametime, out f64MaxFrametime, out f64IncFrametime);

      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the properties of the frame timings.
    /// </summary>
    /// <param name="range">Range object f64Max in [s], f64MIn in [s] f64Inc in [s]</param>
    /// <returns>Status</returns>
    public Defines.Status GetFrameTimeRange(out Types.Range<double> range)
    {
      Defines.Status statRet = Defines.Status.Success;
      double Max, Min;
      double Increment = 0;

      range = new Types.Range<double>();

      statRet = GetFrameTimeRange(out Min, out Max, out Increment);

      if (statRet == Defines.Status.Success)
      {
        range.Minimum = Min;
        range.Maximum = Max;
        range.Increment = Increment;
      }
      return statRet;
    }

    /// <summary>
    /// With this function you can retrieve the properties of the frame timings.
    /// </summary>
    /// <param name="f64MinFramerate">Minimum frame in [fps]</param>
    /// <param name="f64MaxFramerate">Maximum frame rate in [fps].</param>
    /// <param name="f64IncFramerate">Interval value in [fps].</param>
    /// <returns>Status</returns>
    public Defines.Status GetFrameRateRange(out double f64MinFramerate, out double f64MaxFramerate, out double f64IncFramerate)
    {
      Int32 statRet = 0;
      double minFrameTime = 0;
      double maxFrameTime = 0;
      double stepFrameTime = 0;
      f64MinFramerate = f64MaxFramerate = f64IncFramerate = 0;

      statRet = ApiWrapper.GetFrameTimeRange(m_CameraHandle, out minFrameTime, out maxFrameTime, out stepFrameTime);

      if (statRet == (int)Defines.Status.Success)
      {
        if (maxFrameTime > 0)
        {
          // Rate is the reciprocal of frame time, so the longest frame time gives the lowest rate:
          // a max time of 0.5 s gives 2 fps.
          f64MinFramerate = 1 / maxFrameTime;
        }
        else
        {
          // A zero or negative time would divide by zero, so it is reported as an invalid
          // parameter and the outputs stay zero.
          return Defines.Status.InvalidParameter;
        }

        if (minFrameTime > 0)
        {
          // The shortest frame time gives the highest rate: a min time of 0.01 s gives 100 fps.
          f64MaxFramerate = 1 / minFrameTime;
        }
        else
        {
          return Defines.Status.InvalidParameter;
        }

        if (minFrameTime > 0)
        {
          // The rate step is taken at the fast end, between the min time and one time step more:
          // min 0.01 s and step 0.001 s give 100 - 90.909 = about 9.09 fps.
          f64IncFramerate = (1 / minFrameTime) - (1 / (minFrameTime + stepFrameTime));
        }
        else
        {
          return Defines.Status.InvalidParameter;
        }
      }

      // Driver failures are passed through unchanged and leave all three rates at zero.
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the properties of the frame timings.
    /// </summary>
    /// <param name="range">Range object f64Max in [s], f64MIn in [s] f64Inc in [s]</param>
    /// <returns>Status</returns>
    public Defines.Status GetFrameRateRange(out Types.Range<double> range)
    {
      Defines.Status statRet = Defines.Status.Success;
      double Max, Min;
      double Increment = 0;

      range = new Types.Range<double>();

      statRet = GetFrameRateRange(out Min, out Max, out Increment);

      if (statRet == Defines.Status.Success)
      {
        range.Minimum = Min;
        range.Maximum = Max;
        range.Increment = Increment;
      }
      return statRet;
    }

    /// <summary>
    /// This function returns the current default framerate.
    /// </summary>
    /// <param name="f64Value">Default framerate in [fps]</param>
    /// <returns>Status</returns>
    public Defines.Status GetDefault(out double f64Value)
    {
      Int32 statRet = 0;
      // The default rate uses the same command-as-value trick as Get.
      statRet = ApiWrapper.SetFrameRate(m_CameraHandle, (double)Framerate.ApiWrapper.Command.IS_GET_DEFAULT_FRAMERATE, out f64Value);
      return (Defines.Status)statRet;
    }

    private class ApiWrapper
    {
      #region Declarations

      public enum Command
      {
        IS_GET_FRAMERATE = 0x8000,
        IS_GET_DEFAULT_FRAMERATE = 0x8001
      }

      public class Types
      {

      }

      #endregion

      #region Api imports

      [DllImport("ueye_api_64.dll", EntryPoint = "is_GetFrameTimeRange")]
      static extern unsafe int GetFrameTimeRange_64(Int32 s32Cam, double* f64Min, double* f64Max, double* f64Intervall);

      [DllImport("ueye_api.dll", EntryPoint = "is_GetFrameTimeRange", CallingConvention = CallingConvention.Cdecl)]
      static extern unsafe int GetFrameTimeRange_32(Int32 s32Cam, double* f64Min, double* f64Max, double* f64Intervall);

      [DllImport("ueye_api_64.dll", EntryPoint = "is_SetFrameRate")]
      static extern unsafe int SetFrameRate_64(Int32 s32Cam, double f64Value, double* f64Ret);

      [DllImport("ueye_api.dll", EntryPoint = "is_SetFrameRate", CallingConvention = CallingConvention.Cdecl)]
      static extern unsafe int SetFrameRate_32(Int32 s32Cam, double f64Value, double* f64Ret);

      [DllImport("ueye_api_64.dll", EntryPoint = "is_GetFramesPerSecond")]
      static extern unsafe int GetFramesPerSecond_64(Int32 s32Cam, double* f64Value);

      [DllImport("ueye_api.dll", EntryPoint = "is_GetFramesPerSecond", CallingConvention = CallingConvention.Cdecl)]
      static extern unsafe int GetFramesPerSecond_32(Int32 s32Cam, double* f64Value);

      #endregion

      public static unsafe int GetFrameTimeRange(int s32Cam, out double f64Min, out double f64Max, out double f64Intervall)
      {
        int statRet = 0;

        // The out parameters are pinned so the driver can write through raw pointers during the
        // call.
        fixed( double* pf64Min = &f64Min, pf64Max = &f64Max, pf64Intervall = &f64Intervall )
        {
          if( IntPtr.Size == 8 )
          {
            statRet = GetFrameTimeRange_64( s32Cam, pf64Min, pf64Max, pf64Intervall );
          }
          else
          {
            statRet = GetFrameTimeRange_32( s32Cam, pf64Min, pf64Max, pf64Intervall );
          }
        }

        return statRet;
      }

      public static unsafe int SetFrameRate(int s32Cam, double f64Value, out double f64Ret)
      {
        int statRet = 0;

        fixed( double* pf64Ret = &f64Ret )
        {
          if (IntPtr.Size == 8)
          {
            statRet = SetFrameRate_64( s32Cam, f64Value, pf64Ret );
          }
          else
          {
            statRet = SetFrameRate_32( s32Cam, f64Value, pf64Ret );
          }
        }

        return statRet;
      }

      public static unsafe int GetFramesPerSecond(Int32 s32Cam, out double f64Value)
      {
        Int32 statRet = 0;

        fixed( double* pf64Value = &f64Value )
        {
          if (IntPtr.Size == 8)
          {
            statRet = GetFramesPerSecond_64( s32Cam, pf64Value );
          }
          else
          {
            statRet = GetFramesPerSecond_32( s32Cam, pf64Value );
          }
        }

        return statRet;
      }
    }
  }
}
