/*
 * Records the frames the parent camera produces into a video file through the parent's shared
 * Tools.Video handle. Quality and frame rate are only stored here until Start. Start initializes
 * the recorder, applies the image size, color mode, quality and frame rate, opens the file, starts
 * recording and then subscribes onSaveFrame to the camera's frame event. Each event takes the last
 * image buffer, locks it, passes its pointer to the recorder and unlocks it. Stop reverses this
 * (unsubscribe, stop, close, exit) and resets the flags and video ID that Start and onSaveFrame
 * check; the finalizer also calls Stop.
 */
using System;

using uEye.Defines;
using uEye.Types;
using uEye.Tools;

namespace uEye
{
    /// <summary>
    /// Records the camera frames into a video file.
    /// </summary>
    public class Video : IBaseSubCamera
    {  
        /* ------------------------------------------------------------------ */
        #region Private Members
        
        private Tools.Video         m_VideoHandle = null;
        /// <summary>
        /// Recorder instance ID filled by Init; 0 means no instance, and onSaveFrame then writes
        /// nothing.
        /// </summary>
        private int                 s32VideoID = 0;

        /// <summary>
        /// Set after a successful Init and cleared by Stop; Start only proceeds to open and start
        /// the recording while it is true.
        /// </summary>
        private bool                m_bInitialize;
        /// <summary>
        /// True only while onSaveFrame is subscribed; it blocks a second Start and makes Stop do
        /// nothing when false.
        /// </summary>
        private bool                m_bRunning;
        /// <summary>
        /// 0 means unset, in which case Start uses a quality of 75.
        /// </summary>
        private int                 m_s32VideoQuality;
        /// <summary>
        /// 0.0 means unset, in which case Start uses the camera's current frame rate.
        /// </summary>
        private double              m_f64VideoFrameRate;

        #endregion

        /* ------------------------------------------------------------------ */

        public Video( Camera camParent ) : base( camParent )
		{
			m_VideoHandle = m_CamParent.m_VideoHandle; 
            // Do not create a new Video object here!
            // Writing of the video frames will fail
        }

        internal Video()
        {
            
        }

        ~Video()
        {
            // Stop returns NoSuccess and does nothing unless a recording is running, so finalizing
            // an idle object has no effect.
            Stop();
        }


        /* ----------------------------------------------------------------------- */
        /* ------------------------- Basics -------------------------------------- */
        /* ----------------------------------------------------------------------- */

        public Status SetFrameRate(double f64FrameRate)
        {
            int ret = (int) Status.Success;

            // Only stored here; it takes effect at the next Start, not on a recording already
            // running.
            m_f64VideoFrameRate = f64FrameRate;

            return (Status)ret;
        }
        
        public Status GetFrameRate( out double f64FrameRate )
        {
            int ret = (int)Status.Success;

            f64FrameRate = m_f64VideoFrameRate;

            return (Status)ret;
        }
        
        public Status SetQuality( int s32Quality )
        {
            int ret = (int)Status.Success;

            // Only stored; applied at the next Start.
            m_s32VideoQuality = s32Quality;

            return (Status)ret;

        }
        
        public Status GetQuality( out int s32Quality )
        {
            int ret = (int)Status.Success;

            s32Quality = m_s32VideoQuality;

            return (Status)ret;
        }

        public Status Start( string strFileName )
        {   
            Status ret = Status.Success;

            // Init runs on every Start unless already running; its failure alone does not
            // block a previous init.
            if ( !m_bRunning && m_VideoHandle.Init( m_CamParent, out s32VideoID ) == Status.Success )
            {
                m_bInitialize = true;
            }
            
            if ( m_bInitialize && !m_bRunning )
            {
                PixelFormat pixelformat = new PixelFormat( m_CamParent);
                ColorMode cm;
                
                pixelformat.Get( out cm );

                Memory mem = new Memory( m_CamParent );
                int s32ImageID;
                mem.GetActive( out s32ImageID );
                Size<int> rectImage;
                mem.GetSize( s32ImageID, out rectImage);

                // The PreferPackedSourceFormat flag is cleared from the camera's color mode before
                // it is passed, so a mode with that flag set is sent as the same mode without it.
                ret = m_VideoHandle.SetImageSize( s32VideoID, cm & ~ColorMode.PreferPackedSourceFormat, rectImage.Width, rectImage.Height );
                
                // A stored quality of 0 means none was set, so 75 is used.
                int s32CurQuality = ( m_s32VideoQuality != 0 ) ? m_s32VideoQuality : 75;

                m_VideoHandle.SetQuality( s32VideoID, s32CurQuality );   

                // The statuses of SetImageSize and SetQuality are not checked, and ret is
                // overwritten here and below, so only the recorder Start result decides success.
                ret = m_VideoHandle.Open( s32VideoID, strFileName );
 
                // eventually overrule video framerate by our own
                double f64CurFramerate = 0.0;     
                if ( m_f64VideoFrameRate == 0.0 )
                {
                    Timing timing = new Timing( m_CamParent );
                    // With no stored rate, the camera's frame rate is read once at this point;
                    // later changes to the camera rate do not reach the recording.
                    timing.Framerate.Get( out f64CurFramerate );             
                }
                else
                {
                    f64CurFramerate =  m_f64VideoFrameRate;
                }
                

                ret = m_VideoHandle.SetFramerate( s32VideoID, f64CurFramerate );   
     
                ret = m_VideoHandle.Start( s32VideoID );   
            
                if ( ret == Status.Success )
                {
                    // The handler is attached only after the recorder has started, so no frame is
                    // added to a recording that is not running.
                    m_CamParent.EventFrame += new EventHandler( onSaveFrame );
                    m_bRunning = true;
                }
            }
            else
            {
                // Reached when no Init has succeeded or a recording is already running; a second
                // Start while running returns NoSuccess without touching the open file.
                ret = Status.NoSuccess;
            }

            return ret; 
        }

       
        public bool Running
        {
            get { return m_bRunning; }
        }
        
        public Status GetRunning( out bool bEnable )
        {
            bEnable = m_bRunning;

            return Status.Success;

        }   

        public Status GetVideoID( out int s32ID )
        {
            s32ID = s32VideoID;

            return Status.Success;            
        }

        public Status GetFrameCount( out uint u32Count )
        {
            // Passes through to the shared handle with the current ID, which is 0 after Stop.
            return m_VideoHandle.GetFrameCount( s32VideoID, out u32Count );
        }

        public Status GetLostCount( out uint u32Count )
        {
            return m_VideoHandle.GetLostCount( s32VideoID, out u32Count );
        }

        public Status GetSize( out float f64Size )
        {
            return m_VideoHandle.GetSize( s32VideoID, out f64Size );
        }

        public Status ResetCount( )
        {
            return m_VideoHandle.ResetCounter( s32VideoID );
        }        
        
        public Status Stop( )
        {        
            Status ret = Status.Success; 

            if ( m_bInitialize && m_bRunning )
            {
                // A new delegate for the same instance and method compares equal to the one added
                // in Start, so this removes it; unsubscribing first means onSaveFrame no longer
                // runs by the time the recorder is closed.
                m_CamParent.EventFrame -= new EventHandler( onSaveFrame );  
                m_bRunning = false;
                
                ret = m_VideoHandle.Stop( s32VideoID );    
                ret = m_VideoHandle.Close( s32VideoID );
                // Only the status of Exit is returned; those of Stop and Close are overwritten.
                ret = m_VideoHandle.Exit( s32VideoID );

                m_bInitialize = false;
                // Resetting the ID makes onSaveFrame skip frames and lets the next Start
                // initialize a new recorder instance.
                s32VideoID = 0;
            }
            else
            {
                ret = Status.NoSuccess;
            }

            return ret;
        }

        /* ------------------------------------------------------------------ */
        #region Private functions
    
        private void onSaveFrame( object sender, System.EventArgs e )
        {
            int s32ImageID;
            int s32VideoIdent;
            IntPtr pImage;

            // Frames are skipped when no recorder ID is set or when there is no last image buffer
            // (an ID of 0).
            if ( GetVideoID( out s32VideoIdent) == Status.Success && s32VideoIdent != 0 )
            {
                if ( m_CamParent.Memory.GetLast(out s32ImageID) == Status.Success && s32ImageID != 0 )                    
                {
                    // The buffer stays locked while its pointer is used, and it is unlocked
                    // afterwards whether or not ToIntPtr succeeded.
                    if ( m_CamParent.Memory.Lock( s32ImageID) == Status.Success)
                    {                        
                        
                        if ( m_CamParent.Memory.ToIntPtr( s32ImageID, out pImage) == Status.Success)
                        {                           
                            m_VideoHandle.AddFrame( s32VideoIdent, pImage );
                        }

                        m_CamParent.Memory.Unlock(s32ImageID);
                    }
                }
            }
        }

        #endregion
    }
}
