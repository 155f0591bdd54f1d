using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using uEye.Defines;

namespace uEye
{
	/// <summary>
	/// Represents the camera.
	/// </summary>
	public class Camera
	{
		/// <summary>
		/// Internal Camera Handle.
		/// </summary>
		internal Int32 m_CameraHandle;

		/// <summary>
		/// Represents a camera's timing settings.
		/// </summary>
		Timing m_Timing;

		/// <summary>
		/// Represents a camera's trigger settings.
		/// </summary>
		Trigger m_Trigger;

		/// <summary>
		/// Represents modes and settings of the camera's digital inputs and outputs.
		/// </summary>
		IO m_IO;

		/// <summary>
		/// Represents a camera's messaging system.
		/// </summary>
		Messaging m_Message;

		/// <summary>
		/// Represents a camera's memory settings.
		/// </summary>
		Memory m_Memory;

		/// <summary>
		/// Represents a camera's gain settings.
		/// </summary>
		Gain m_Gain;

		/// <summary>
		/// Represents the information interface of cameras and driver properties.
		/// </summary>
		Information m_Information;

		/// <summary>
		/// Represents control functions and informations of the camera.
		/// </summary>
		Device m_Device;
		
		/// <summary>
		/// Represents image aquisition functions and settings.
		/// </summary>
		Acquisition m_Acquisition;

		/// <summary>
		/// Represents image parameter functions and properties.
		/// </summary>
		Image m_Image;

		/// <summary>
		/// Represents special parameter functions and properties.
		/// </summary>
		Parameter m_Parameter;

		/// <summary>
		/// Represents HDR properties and functions.
		/// </summary>
		Hdr m_Hdr;

		/// <summary>
		/// Represents I2C properties and functions.
		/// </summary>
		I2C m_I2C;
		
		/// <summary>
		/// Represents image size properties and functions.
		/// </summary>
		Size m_Size;

		/// <summary>
		/// Represents lookup table functions and properties.
		/// </summary>
		Lut m_Lut;
		
		/// <summary>
		/// Represents image format properties and functions.
		/// </summary>
		PixelFormat m_PixelFormat;
		
		/// <summary>
		/// Represents information about a camera's color mode.
		/// </summary>
		Color m_Color;

		/// <summary>
		/// Represents saturation properties and functions.
		/// </summary>
		Saturation m_Saturation;

		/// <summary>
		/// Represents gamma properties and functions.
		/// </summary>
		Gamma m_Gamma;

		/// <summary>
		/// Represents timeout functions and properties.
		/// </summary>
		Timeout m_Timeout;

		/// <summary>
		/// Represents mode setting properties and functions of displaying images.
		/// </summary>
		Display m_Display;

		/// <summary>
		/// Represents direct renderer properties and functions.
		/// </summary>
		DirectRenderer m_DirectRenderer;

		/// <summary>
		/// Represents auto feature properties and functions.
		/// </summary>
		AutoFeatures m_AutoFeatures;

		/// <summary>
		/// Represents test image properties and functions.
		/// </summary>
		TestImage m_TestImage;

		/// <summary>
		/// Represents GigE properties and functions.
		/// </summary>
		GigE m_GigE;

		/// <summary>
		/// Represents hotpixel functions and properties.
		/// </summary>
		Hotpixel m_Hotpixel;

		/// <summary>
		/// Represents edge enhancement functions and properties.
		/// </summary>
		EdgeEnhancement m_EdgeEnhancement;
		
		/// <summary>
		/// Represents rop effect functions and properties.
		/// </summary>
		RopEffect m_RopEffect;

		/// <summary>
		/// Represents image stabilitation functions and properties.
		/// </summary>
		ImageStabilization m_ImageStabilization;

		/// <summary>
		/// Represents sharpness functions and properties.
		/// </summary>
		Sharpness m_Sharpness;

		/// <summary>
		/// Represents black level functions and properties.
		/// </summary>
		BlackLevel m_BlackLevel;

		/// <summary>
		/// Represents scene preset functions and properties.
		/// </summary>
		ScenePreset m_ScenePreset;

		/// <summary>
		/// Represents focus settings functions and properties.
		/// </summary>
		Focus m_Focus;

		/// <summary>
		/// Represents digital and optical zoom settings.
		/// </summary>
		Zoom m_Zoom;

		/// <summary>
		/// Represents face detection settings.
		/// </summary>
		FaceDetection m_FaceDetection;

		/// <summary>
		/// Represents video settings.
		/// </summary>
		Video m_Video;

		/// <summary>
		/// Represents sequence settings.
		/// </summary>
		Sequencer m_Sequencer;

		/// <summary>
		/// Represents persistent memory settings.
		/// </summary>
		PersistentMemory m_PersistentMemory;

		/// <summary>
		/// Represents power delivery settings.
		/// </summary>
		PowerDelivery m_PowerDelivery;

		/// <summary>
		/// A object, to handle memory locking/unlocking and alloc/free.
		/// </summary>
		internal MemoryManager m_MemoryManager = new MemoryManager();

		/// <summary>
		/// A object, to handle writing of videos.
		/// </summary>
		internal uEye.Tools.Video m_VideoHandle = new uEye.Tools.Video();
		
		#region Events

		/// <summary>
		/// Dictionary that is holding the events of the DCam.
		/// If there is a subscription for an event, it will be listed in the dictionary.
		/// If there is no subscription it won't be listed.
		/// </summary>
		Dictionary<CameraEvent, EventHandler> m_EventDictionary = new Dictionary<CameraEvent, EventHandler>()
			{
				{CameraEvent.EventFrame,						null},
				{CameraEvent.EventExttrig,						null},
				{CameraEvent.EventAutoBrightnessFinished,		null},
				{CameraEvent.EventTransferFailed,				null},
				{CameraEvent.EventSteal,						null},
				{CameraEvent.EventSeq,							null},
				{CameraEvent.EventWhitebalanceFinished,			null},
				{CameraEvent.EventMemoryModeFinished,			null},
				{CameraEvent.EventCameraMemory,					null},
				{CameraEvent.EventConnectionSpeedChanged,		null},
				{CameraEvent.EventAutoFocusFinished,			null},
				{CameraEvent.EventRemove,						null},
				{CameraEvent.EventFirstPacketReceived,			null},
				{CameraEvent.EventDeviceReconnected,			null},
				{CameraEvent.EventEndOfExposure,				null},
				{CameraEvent.EventMulticastImageParamsChanged,	null},
				{CameraEvent.EventDevicePluggedIn,				null},
				{CameraEvent.EventDeviceUnPlugged,				null},
				{CameraEvent.EventTemperatureStatus,			null},
				{CameraEvent.EventFrameSkipped,					null}
			};

		/// <summary>
		/// Event Thread Handler.
		/// </summary>
		private EventThreadHandler m_EventThreadHandler = new EventThreadHandler();

		#endregion

		//------------------------------------------------------------

		/// <summary>
		/// Empty constructor.
		/// </summary>
		public Camera()
			// Do NOT add variable initializing in the initializer list!
		{
			// Every feature property is filled with an unbound placeholder, so the getters never
			// return null before Init succeeds. The placeholders are built with the parameterless
			// constructors, which take no camera reference.
			ResetProperties();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="s32CamID">Desired camera ID or 0 for any camera.</param>
		/// <param name="hWnd">Window handle of the PC to display the images.</param>
		public Camera(Int32 s32CamID, IntPtr hWnd)
			// Do NOT add variable initializing in the initializer list!
		{
			// Init with an IntPtr truncates the window handle to 32 bits through ToInt32, and that
			// call throws OverflowException on a 64-bit process when the handle does not fit.
			Status uc = Status.Success;

			uc = Init(s32CamID, hWnd);



			// Any non-success status, including status 3 from InitCamera for an object that is
			// already open, surfaces as a CameraException. No half-initialized object is handed
			// back to the caller.
			if (uc != Status.Success)
			{
				throw new CameraException(uc, "");
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="s32CamID">Desired camera ID or 0 for any camera.</param>
		public Camera(Int32 s32CamID)
			// Do NOT add variable initializing in the initializer list!
		{
			Status uc = Status.Success;

			// Passes 0 as the window handle, so no window is bound for display or messages.
			uc = Init(s32CamID);

			if (uc != Status.Success)
			{
				throw new CameraException(uc, "");
			}
		}

		/// <summary>
		/// This overload passes the raw Int32 window handle straight to the driver, and it throws
		/// on any nonzero result. The camera ID is passed by reference, so the driver may rewrite
		/// the local copy, but only InitCamera stores it into m_CameraHandle.
		/// </summary>
		public Camera(Int32 s32CamID, Int32 hWnd)
		{
			Int32 uc = 0;

			uc = (Int32)InitCamera(ref s32CamID, hWnd);

			if (uc != 0)
			{
				throw new CameraException((Status)uc, "");
			}
		}

		#region Destructor

		/// <summary>
		/// Destructor.
		/// </summary>
		~Camera()
		{
			// The finalizer runs on the finalizer thread and calls the same Exit path. Exit is a
			// no-op once m_CameraHandle is 0, so an explicit Exit followed by finalization does
			// not close the camera twice.
			Exit();
		}
		#endregion Destructor

		#region Init/Exit

		/// <summary>
		/// Initializes the camera.
		/// </summary>
		/// <param name="s32Cam">
		/// Handle for the first camera to use (0: first available camera;  
		/// 1-254: The camera with the specified camera ID).
		/// </param>
		/// <param name="s32hWnd">Handle to the window.</param>
		/// <returns>Returns the result of the command.</returns>
		public Status Init(Int32 s32Cam, Int32 s32hWnd)
		{
			// s32Cam is a by-value copy, so the handle the driver writes back reaches this object
			// only through InitCamera, which stores it into m_CameraHandle.
			return InitCamera(ref s32Cam, s32hWnd);
		}

		/// <summary>
		/// Initializes the camera.
		/// </summary>
		/// <param name="s32Cam">
		/// Handle for the first camera to use (0: first available camera;  
		/// 1-254: The camera with the specified camera ID).
		/// </param>
		/// <param name="WindowHandle">Handle to the window.</param>
		/// <returns>Returns the result of the command.</returns>
		public Status Init(Int32 s32Cam, IntPtr WindowHandle)
		{
			Status uc = Status.Success;

			// ToInt32 throws OverflowException if a 64-bit handle value exceeds the Int32 range.
			uc = Init(s32Cam, WindowHandle.ToInt32());

			return uc;
		}

		/// <summary>
		/// Initializes the camera without using windows messages.
		/// </summary>
		/// <param name="s32Cam">
		/// Handle for the first camera to use (0: first available camera;  
		/// 1-254: The camera with the specified camera ID).
		/// </param>
		/// <returns>Returns the result of the command.</returns>
		public Status Init(Int32 s32Cam)
		{
			// A window handle of 0 means the driver gets no window to post messages to.
			return InitCamera(ref s32Cam, 0);
		}

		/// <summary>
		/// Initializes the camera without using windows messages.
		/// </summary>
		/// <returns>Returns the result of the command.</returns>
		public Status Init()
		{
			// Binding parameter with member variable.
			return InitCamera(ref m_CameraHandle, 0);
		}

		/// <summary>
		/// Closes the camera.
		/// </summary>
		/// <returns>Returns the result of the command.</returns>
		public Status Exit()
		{
			// If the camera was never opened, Exit does nothing and returns Success.
			Status uc = Status.Success;

			if (m_CameraHandle != 0)
			{
				// Events are stopped first, so no handler fires while the buffers and the handle
				// below are being torn down.
				ExitEvents();

				// A running video recording is stopped before the camera is closed, because the
				// recording depends on the camera handle.
				if (Video.Running)
				{
					Video.Stop();
				}

				// The sequence is cleared before the memory it refers to is freed. Both steps run
				// while the handle is still valid.
				m_MemoryManager.ClearSequence();
				m_MemoryManager.ClearMemory();

				// If the driver reports failure here, the handle and the bound properties are
				// kept. A later Exit can then retry, and the object still reports IsOpened. Events
				// and memory are already gone at that point, though.
				uc = (Status)ApiWrapper.ExitCamera(m_CameraHandle);

				if (uc == Status.Success)
				{
					// The handle is cleared only on success. IsOpened and the Init guard both
					// depend on it being nonzero.
					m_CameraHandle = 0;
					// Swaps the bound feature objects for unbound placeholders, so stale
					// references held by callers are not the current properties.
					ResetProperties();
				}
			}

			return uc;
		}

		/// <summary>
		/// Return the CameraHandle.
		/// </summary>
		/// <param name="camHandle">Will return the camera handle.</param>
		public void GetHandle(out int camHandle)
		{
			camHandle = m_CameraHandle;
		}

		/// <summary>
		/// Return whether the camera is opened/connected or not.
		/// </summary>
		public bool IsOpened
		{
			// A handle of 0 is the only marker of the closed state. The driver assigns nonzero
			// handles on success.
			get { return m_CameraHandle != 0; }
		}

		#endregion Init/Exit

		//------------------------------------------------------------

		#region private Functions

		/// <summary>
		/// Initializes the camera.
		/// </summary>
		/// <param name="s32Cam">
		/// Pointer to camera handle:
		/// * If the value of *phCam = 0, the driver looks for the next
		///   available camera and initializes it
		/// * If phCam != NULL and *phCam is between 1 and 127, the driver tries to open the indicated camera.
		///   The return value is IS_STARTER_FW_UPLOAD_NEEDED if the uEye camera's starter firmware
		///   is not compatible with the driver and needs to be uploaded (only uEye XS)
		/// If the pointer is NULL, a new window is opened for image display.
		/// </param>
		/// <param name="s32hWnd">Handle to the window.</param>
		/// <returns>Returns the result of the command.</returns>
		private Status InitCamera(ref Int32 s32Cam, Int32 s32hWnd)
		{
			// 0 is the success status value, matching the uc == 0 check below.
			Int32 uc = 0;

			// A second Init on an open camera is refused, so the existing handle is never
			// overwritten or leaked.
			if (m_CameraHandle == 0)
			{
				// On success the driver writes the opened camera's handle back through s32Cam. An
				// input of 0 selects any available camera.
				uc = ApiWrapper.InitCamera(ref s32Cam, s32hWnd);

				if (uc == 0)
				{
					// Binding parameter with member variable.
					m_CameraHandle = s32Cam;

					// Each feature object captures this Camera and reads m_CameraHandle. That is
					// why they are created only after the handle is stored.
					m_Timing = new Timing(this);
					m_IO = new IO(this);
					m_Trigger = new Trigger(this);
					m_Message = new Messaging(this);
					m_Memory = new Memory(this);
					m_Gain = new Gain(this);
					m_Information = new Information(this);
					m_Device = new Device(this);
					m_Acquisition = new Acquisition(this);
					m_Image = new Image(this);
					m_Parameter = new Parameter(this);
					m_Color = new Color(this);
					m_Hdr = new Hdr(this);
					m_I2C = new I2C(this);
					m_Size = new Size(this);
					m_Lut = new Lut(this);
					m_PixelFormat = new PixelFormat(this);
					m_Saturation = new Saturation(this);
					m_Gamma = new Gamma(this);
					m_Timeout = new Timeout(this);
					m_Display = new Display(this);
					m_DirectRenderer = new DirectRenderer(this);
					m_AutoFeatures = new AutoFeatures(this);
					m_TestImage = new TestImage(this);
					m_GigE = new GigE(this);
					m_Hotpixel = new Hotpixel(this);
					m_EdgeEnhancement = new EdgeEnhancement(this);
					m_RopEffect = new RopEffect(this);
					m_ImageStabilization = new ImageStabilization(this);
					m_BlackLevel = new BlackLevel(this);
					m_Sharpness = new Sharpness(this);
					m_ScenePreset = new ScenePreset(this);
					m_Focus = new Focus(this);
					m_Zoom = new Zoom(this);
					m_FaceDetection = new FaceDetection(this);
					m_Video = new Video(this);
					m_Sequencer = new Sequencer(this);
					m_PersistentMemory = new PersistentMemory(this);
					m_PowerDelivery = new PowerDelivery(this);

					// The handle is widened through Int64 to build the IntPtr. On a 64-bit process
					// this cannot restore bits that ToInt32 has already dropped.
					m_Display.AutoRender.SetWindow(new IntPtr((Int64)s32hWnd));

					
					// Events start last, after the handle is known, because event registration
					// needs an open camera.
					InitEvents();
				}
			}
			else
			{
				// A fixed status 3 is returned when this object already holds a camera. The driver
				// is not called in that case.
				uc = (Int32)Status.CANT_OPEN_DEVICE;
			}

			return (Status)uc;
		}

		/// <summary>
		/// Resets all the properties.
		/// </summary>
		private void ResetProperties()
		{
			// Each property is replaced by a fresh unbound instance rather than reset in place.
			// Any previously obtained reference keeps the old camera binding.
			m_Timing				= new Timing();
			m_IO					= new IO();
			m_Trigger				= new Trigger();
			m_Message				= new Messaging();
			m_Memory				= new Memory();
			m_Gain					= new Gain();
			m_Information			= new Information();
			m_Device				= new Device();
			m_Acquisition			= new Acquisition();
			m_Image					= new Image();
			m_Parameter				= new Parameter();
			m_Hdr					= new Hdr();
			m_Color					= new Color();
			m_I2C					= new I2C();
			m_Size					= new Size();
			m_Lut					= new Lut();
			m_PixelFormat			= new PixelFormat();
			m_Saturation			= new Saturation();
			m_Gamma					= new Gamma();
			m_Timeout				= new Timeout();
			m_Display				= new Display();
			m_DirectRenderer		= new DirectRenderer();
			m_AutoFeatures			= new AutoFeatures();
			m_TestImage				= new TestImage();
			m_GigE					= new GigE();
			m_Hotpixel				= new Hotpixel();
			m_EdgeEnhancement		= new EdgeEnhancement();
			m_RopEffect				= new RopEffect();
			m_ImageStabilization	= new ImageStabilization();
			m_BlackLevel			= new BlackLevel();
			m_Sharpness				= new Sharpness();
			m_ScenePreset			= new ScenePreset();
			m_Focus					= new Focus();
			m_Zoom					= new Zoom();
			m_FaceDetection			= new FaceDetection();
			m_Video					= new Video();
			m_Sequencer				= new Sequencer();
			m_PersistentMemory		= new PersistentMemory();
			m_PowerDelivery			= new PowerDelivery();
		}
		#endregion

		#region Feature functions

		#region Properties

		/// <summary>
		/// Represents a camera's timing.
		/// </summary>
		public Timing Timing
		{
			get { return m_Timing; }
			set { m_Timing = value; }
		}

		/// <summary>
		/// Represents a camera's trigger settings.
		/// </summary>
		public Trigger Trigger
		{
			get { return m_Trigger; }
			set { m_Trigger = value; }
		}

		/// <summary>
		/// Represents modes and settings of the camera's digital inputs and outputs.
		/// </summary>
		public IO IO
		{
			get { return m_IO; }
			set { m_IO = value; }
		}

		/// <summary>
		/// Represents the message functions of the camera.
		/// </summary>
		public Messaging Messaging
		{
			get { return m_Message; }
			set { m_Message = value; }
		}

		/// <summary>
		/// Represents memory functions of the camera.
		/// </summary>
		public Memory Memory
		{
			get { return m_Memory; }
			set { m_Memory = value; }
		}

		/// <summary>
		/// Represents the gain properties of the camera.
		/// </summary>
		public Gain Gain
		{
			get { return m_Gain; }
			set { m_Gain = value; }
		}

		/// <summary>
		/// Represents camera and driver information functions.
		/// </summary>
		public Information Information
		{
			get { return m_Information; }
			set { m_Information = value; }
		}

		/// <summary>
		/// Represents device control functions and informations.
		/// </summary>
		public Device Device
		{
			get { return m_Device; }
			set { m_Device = value; }
		}

		/// <summary>
		/// Represents acquisition properties and functions.
		/// </summary>
		public Acquisition Acquisition
		{
			get { return m_Acquisition; }
			set { m_Acquisition = value; }
		}

		/// <summary>
		/// Represents image parameter properties of the camera.
		/// </summary>
        public Image Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>
		/// Represents special parameter functions and properties of the camera.
		/// </summary>
		public Parameter Parameter
		{
			get { return m_Parameter; }
			set { m_Parameter = value; }
		}

		/// <summary>
		/// Represents HDR functions and properties of the camera.
		/// </summary>
		public Hdr Hdr
		{
			get { return m_Hdr; }
			set { m_Hdr = value; }
		}

		/// <summary>
		/// Represents I2C functions and properties of the camera.
		/// </summary>
		public I2C I2C
		{
			get { return m_I2C; }
			set { m_I2C = value; }
		}

		/// <summary>
		/// Represents image size properties of the camera.
		/// </summary>
		public Size Size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		/// <summary>
		/// Represents lookup table properties of the camera.
		/// </summary>
		public Lut Lut
		{
			get { return m_Lut; }
			set { m_Lut = value; }
		}

		/// <summary>
		/// Represents image format properties of the camera.
		/// </summary>
		public PixelFormat PixelFormat
		{
			get { return m_PixelFormat; }
			set { m_PixelFormat = value; }
		}

		/// <summary>
		/// Represents information about a camera's color mode.
		/// </summary>
		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>
		/// Represents saturation properties of the camera.
		/// </summary>
		public Saturation Saturation
		{
			get { return m_Saturation; }
			set { m_Saturation = value; }
		}

		/// <summary>
		/// Represents gamma properties of the camera.
		/// </summary>
		public Gamma Gamma
		{
			get { return m_Gamma; }
			set { m_Gamma = value; }
		}

		/// <summary>
		/// Represents timeout properties and functions of the camera.
		/// </summary>
		public Timeout Timeout
		{
			get { return m_Timeout; }
			set { m_Timeout = value; }
		}

		/// <summary>
		/// Represents the properties and functions of displaying images.
		/// </summary>
		public Display Display
		{
			get { return m_Display; }
			set { m_Display = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the direct renderer module.
		/// </summary>
		public DirectRenderer DirectRenderer
		{
			get { return m_DirectRenderer; }
			set { m_DirectRenderer = value; }
		}

		/// <summary>
		/// Represents the properties and functions of auto features.
		/// </summary>
		public AutoFeatures AutoFeatures
		{
			get { return m_AutoFeatures; }
			set { m_AutoFeatures = value; }
		}

		/// <summary>
		/// Represents the properties and functions of test images.
		/// </summary>
		public TestImage TestImage
		{
			get { return m_TestImage; }
			set { m_TestImage = value; }
		}

		/// <summary>
		/// Represents the properties and functions of GigE features.
		/// </summary>
		public GigE GigE
		{
			get { return m_GigE; }
			set { m_GigE = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the hotpixel features.
		/// </summary>
		public Hotpixel Hotpixel
		{
			get { return m_Hotpixel; }
			set { m_Hotpixel = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the edge enhancement features.
		/// </summary>
		public EdgeEnhancement EdgeEnhancement
		{
			get { return m_EdgeEnhancement; }
			set { m_EdgeEnhancement = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the rop effect features.
		/// </summary>
		public RopEffect RopEffect
		{
			get { return m_RopEffect; }
			set { m_RopEffect = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the image stabilitation features.
		/// </summary>
		public ImageStabilization ImageStabilization
		{
			get { return m_ImageStabilization; }
			set { m_ImageStabilization = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the sharpness features.
		/// </summary>
		public Sharpness Sharpness
		{
			get { return m_Sharpness; }
			set { m_Sharpness = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the black level features.
		/// </summary>
		public BlackLevel BlackLevel
		{
			get { return m_BlackLevel; }
			set { m_BlackLevel = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the scene preset features.
		/// </summary>
		public ScenePreset ScenePreset
		{
			get { return m_ScenePreset; }
			set { m_ScenePreset = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the focus features.
		/// </summary>
		public Focus Focus
		{
			get { return m_Focus; }
			set { m_Focus = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the zoom features.
		/// </summary>
		public Zoom Zoom
		{
			get { return m_Zoom; }
			set { m_Zoom = value; }
		}

		/// <summary>
		/// Represents the properties and functions of the face detection features.
		/// </summary>
		public FaceDetection FaceDetection
		{
			get { return m_FaceDetection; }
			set { m_FaceDetection = value; }
		}

		/// <summary>
		/// Represents video settings of the camera.
		/// </summary>
		public uEye.Video Video
		{
			get { return m_Video; }
			set { m_Video = value; }
		}

		/// <summary>
		/// Represents sequence settings of the camera.
		/// </summary>
		public uEye.Sequencer Sequencer
		{
			get { return m_Sequencer; }
			set { m_Sequencer = value; }
		}

		/// <summary>
		/// Represents the precesistent memory features.
		/// </summary>
		public PersistentMemory PersistentMemory
		{
			get { return m_PersistentMemory; }
			set { m_PersistentMemory = value; }
		}

		/// <summary>
		/// Represents the power delivery features.
		/// </summary>
		public PowerDelivery PowerDelivery
		{
			get { return m_PowerDelivery; }
			set { m_PowerDelivery = value; }
		}

		#endregion

		#endregion

		#region Events

		#region EventHandling Code

		/// <summary>
		/// Initializes the Events, cause events can only set if the camera is connected.
		/// </summary>
		private void InitEvents()
		{
			// The thread handler must know the handle before AddEvent or Start is called.
			m_EventThreadHandler.SetCameraHandle(m_CameraHandle);
			// The same eventHandler method is removed in ExitEvents. An equivalent delegate
			// compares equal, so the unsubscription matches.
			m_EventThreadHandler.OnEvent += new WhichEventHandler(eventHandler);

			// Only events that already have subscribers are registered, because subscriptions made
			// while the camera was closed were only recorded in the dictionary.
			lock (m_EventDictionary)
			{
				foreach (KeyValuePair<CameraEvent, EventHandler> entry in m_EventDictionary)
				{
					if (entry.Value != null)
					{
						m_EventThreadHandler.AddEvent(entry.Key);
					}
				}
			}
			
			// Start comes after registration, so the thread begins with the full set of events.
			m_EventThreadHandler.Start();
		}

		/// <summary>
		/// Uninitializes the thread handling of Events.
		/// </summary>
		private void ExitEvents()
		{
			// The handle is reset to 0 after Stop, so the stopped handler holds no handle to a
			// camera that is about to close.
			if (m_EventThreadHandler != null)
			{
				m_EventThreadHandler.OnEvent -= new WhichEventHandler(eventHandler);
				m_EventThreadHandler.Stop();
				m_EventThreadHandler.SetCameraHandle(0);
			}
		}

		/// <summary>
		/// Adds event with handler to the event.
		/// If the camera is connected the camera will (if necessary) start the Thread to handle the Events.
		/// </summary>
		/// <param name="camEvent">The event which was invoked.</param>
		/// <param name="handler">The handler to end user.</param>
		private void AddEvent(CameraEvent camEvent, EventHandler handler)
		{
			lock (m_EventDictionary)
			{
				// The driver-side event is registered only for the first subscriber, and only when
				// the camera is open. Later subscribers are just chained onto the delegate.
				if (m_EventDictionary[camEvent] == null)
				{
					if (IsOpened)
					{
						m_EventThreadHandler.AddEvent(camEvent);
					}
				}
				// When the event is still null here, += creates the delegate from the handler
				// alone.
				m_EventDictionary[camEvent] += handler;
			}
		}

		/// <summary>
		/// Removes event with handler to the event.
		/// If the camera is connected the camera will (if necessary) stop the Thread to handle the Events.
		/// </summary>
		/// <param name="camEvent">The event which was invoked.</param>
		/// <param name="handler">The handler to end user.</param>
		private void RemoveEvent(CameraEvent camEvent, EventHandler handler)
		{
			lock (m_EventDictionary)
			{
				// When the last handler is removed, the delegate becomes null. That is the signal
				// to unregister the event from the driver. Removing a handler that is not present
				// leaves the delegate unchanged.
				m_EventDictionary[camEvent] -= handler;

				if (m_EventDictionary[camEvent] == null)
				{
					if (IsOpened)
					{
						m_EventThreadHandler.RemoveEvent(camEvent);
					}
				}
			}
		}

		/// <summary>
		/// Handles the event handling by sending everything to end user if subscribed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The Event arguments.</param>
		private void eventHandler(object sender, WhichEventArgs e)
		{
			// This read is not taken under the lock. The local copy means a concurrent removal
			// cannot null the delegate between the check and the call. The indexer throws
			// KeyNotFoundException for an event code that is not in the dictionary.
			EventHandler event_listeners = m_EventDictionary[(CameraEvent)e.Which];

			if (event_listeners != null)
			{
				// Handlers run on the event thread handler's thread, not on the thread that
				// subscribed.
				event_listeners(this, e);
			}
		}

		#endregion

		#region Camera Events

		/// <summary>
		/// Raised when an image has been acquired and is transferred from the driver
		/// to DirectDraw for display (does not apply to video formats).
		/// </summary>
		public event EventHandler EventFrame
		{
			add { AddEvent(CameraEvent.EventFrame, value); }
			remove { RemoveEvent(CameraEvent.EventFrame, value); }
		}

		/// <summary>
		/// Raised when the capture status is changed.
		/// </summary>
		public event EventHandler EventCaptureStatus
		{
			// This event is backed by CameraEvent.EventTransferFailed, which is also the key
			// looked up when it fires.
			add { AddEvent(CameraEvent.EventTransferFailed, value); }
			remove { RemoveEvent(CameraEvent.EventTransferFailed, value); }
		}

		/// <summary>
		/// Raised when auto brightness is finished.
		/// </summary>
		public event EventHandler EventAutoBrightnessFinished
		{
			add { AddEvent(CameraEvent.EventAutoBrightnessFinished, value); }
			remove { RemoveEvent(CameraEvent.EventAutoBrightnessFinished, value); }
		}

		/// <summary>
		/// Raised when another instance steals the camera.
		/// </summary>
		public event EventHandler EventSteal
		{
			add { AddEvent(CameraEvent.EventSteal, value); }
			remove { RemoveEvent(CameraEvent.EventSteal, value); }
		}

		/// <summary>
		/// Raised when an trigger event has occured while the camera is freerun mode.
		/// </summary>
		public event EventHandler EventExtTrigger
		{
			add { AddEvent(CameraEvent.EventExttrig, value); }
			remove { RemoveEvent(CameraEvent.EventExttrig, value); }
		}

		/// <summary>
		/// Raised when a sequence has been transferred. This event is only available
		/// if the sequence mode has been enabled.
		/// </summary>
		public event EventHandler EventSequence
		{
			add { AddEvent(CameraEvent.EventSeq, value); }
			remove { RemoveEvent(CameraEvent.EventSeq, value); }
		}
		
		/// <summary>
		/// Raised when the white balance is finished.
		/// </summary>
		public event EventHandler EventWhitebalanceFinished
		{
			add { AddEvent(CameraEvent.EventWhitebalanceFinished, value); }
			remove { RemoveEvent(CameraEvent.EventWhitebalanceFinished, value); }
		}

		/// <summary>
		/// Raised when memory mode is finished.
		/// </summary>
		public event EventHandler EventMemoryModeFinished
		{
			add { AddEvent(CameraEvent.EventMemoryModeFinished, value); }
			remove { RemoveEvent(CameraEvent.EventMemoryModeFinished, value); }
		}

		/// <summary>
		/// Raised when camera memory is occured.
		/// </summary>
		public event EventHandler EventCameraMemory
		{
			add { AddEvent(CameraEvent.EventCameraMemory, value); }
			remove { RemoveEvent(CameraEvent.EventCameraMemory, value); }
		}

		/// <summary>
		/// Raised when the connection speed has changed.
		/// </summary>
		public event EventHandler EventConnectionSpeedChanged
		{
			add { AddEvent(CameraEvent.EventConnectionSpeedChanged, value); }
			remove { RemoveEvent(CameraEvent.EventConnectionSpeedChanged, value); }
		}

		/// <summary>
		/// Raised when the auto focus is finished.
		/// </summary>
		public event EventHandler EventAutoFocusFinished
		{
			add { AddEvent(CameraEvent.EventAutoFocusFinished, value); }
			remove { RemoveEvent(CameraEvent.EventAutoFocusFinished, value); }
		}

		/// <summary>
		/// Raised when the camera has been removed.
		/// </summary>
		public event EventHandler EventDeviceRemove
		{
			add { AddEvent(CameraEvent.EventRemove, value); }
			remove { RemoveEvent(CameraEvent.EventRemove, value); }
		}

		/// <summary>
		/// Raised when the first image packet has been transferred.
		/// </summary>
		public event EventHandler EventFirstPacket
		{
			add { AddEvent(CameraEvent.EventFirstPacketReceived, value); }
			remove { RemoveEvent(CameraEvent.EventFirstPacketReceived, value); }
		}

		/// <summary>
		/// Raised when the camera has been successfully reconnected.
		/// </summary>
		public event EventHandler EventDeviceReconnect
		{
			add { AddEvent(CameraEvent.EventDeviceReconnected, value); }
			remove { RemoveEvent(CameraEvent.EventDeviceReconnected, value); }
		}

		/// <summary>
		/// Raised when the exposure is finished.
		/// </summary>
		public event EventHandler EventEndOfExposure
		{
			add { AddEvent(CameraEvent.EventEndOfExposure, value); }
			remove { RemoveEvent(CameraEvent.EventEndOfExposure, value); }
		}

		/// <summary>
		/// Raised to indicate that the sending device (multicast sending) has sent the final
		/// packet of an image.
		/// The multicast receiving device will parse the packet.
		/// </summary>
		public event EventHandler EventMulticastImageParamsChanged
		{
			add { AddEvent(CameraEvent.EventMulticastImageParamsChanged, value); }
			remove { RemoveEvent(CameraEvent.EventMulticastImageParamsChanged, value); }
		}

		/// <summary>
		/// Raised to indicate that a uEye XS camera has been plugged in while
		/// the XS starter kit application is running.
		/// </summary>
		public event EventHandler EventDevicePluggedIn
		{
			add { AddEvent(CameraEvent.EventDevicePluggedIn, value); }
			remove { RemoveEvent(CameraEvent.EventDevicePluggedIn, value); }
		}

		/// <summary>
		/// Raised to indicate that a uEye XS camera has been unplugged while
		/// the XS starter kit application is running.
		/// </summary>
		public event EventHandler EventDeviceUnPlugged
		{
			add { AddEvent(CameraEvent.EventDeviceUnPlugged, value); }
			remove { RemoveEvent(CameraEvent.EventDeviceUnPlugged, value); }
		}

		/// <summary>
		/// Raised to indicate the camera's temperature status.
		/// </summary>
		public event EventHandler EventTemperatureStatus
		{
			add { AddEvent(CameraEvent.EventTemperatureStatus, value); }
			remove { RemoveEvent(CameraEvent.EventTemperatureStatus, value); }
		}

		/// <summary>
		/// Raised when a frame has been skipped.
		/// </summary>
		public event EventHandler EventFrameSkipped
		{
			add { AddEvent(CameraEvent.EventFrameSkipped, value); }
			remove { RemoveEvent(CameraEvent.EventFrameSkipped, value); }
		}

		#endregion

		#endregion Events

		#region ApiWrapper Class

		class ApiWrapper
		{
			[DllImport("ueye_api_64", EntryPoint = "is_InitCamera", CallingConvention = CallingConvention.Cdecl)]
			unsafe private static extern Int32 InitCamera_64(Int32* phCam, Int32 s32hWnd);

			[DllImport("ueye_api", EntryPoint = "is_InitCamera", CallingConvention = CallingConvention.Cdecl)]
			unsafe private static extern Int32 InitCamera_32(Int32* phCam, Int32 s32hWnd);

			[DllImport("ueye_api_64", EntryPoint = "is_ExitCamera", CallingConvention = CallingConvention.Cdecl)]
			private static extern Int32 ExitCamera_64(Int32 s32hCam);

			[DllImport("ueye_api", EntryPoint = "is_ExitCamera", CallingConvention = CallingConvention.Cdecl)]
			private static extern Int32 ExitCamera_32(Int32 s32hCam);


			/// <summary>
			/// The handle is pinned, so the driver can write the opened camera's handle back into
			/// the caller's variable through the pointer.
			/// </summary>
			unsafe public static Int32 InitCamera(ref Int32 hCam, Int32 s32hWnd)
			{
				Int32 uc = 0;

				// IntPtr.Size is 8 only in a 64-bit process. That size selects between the
				// ueye_api_64 and ueye_api libraries, which must match the process bitness.
				if (8 == IntPtr.Size)
				{
					fixed (Int32* phCam = &hCam)
					{
						uc = InitCamera_64(phCam, s32hWnd);
					}
				}
				else
				{
					fixed (Int32* phCam = &hCam)
					{
						uc = InitCamera_32(phCam, s32hWnd);
					}
				}

				return uc;
			}
			
			/// <summary>
			/// Bitness dispatch works the same way as InitCamera. Only the handle is passed, so
			/// nothing needs pinning.
			/// </summary>
			public static Int32 ExitCamera(Int32 hCam)
			{
				if (8 == IntPtr.Size)
				{
					return ExitCamera_64(hCam);
                }

				return ExitCamera_32(hCam);
			}

			/// <summary>
			/// Container for all the type def style enums and structs.
			/// </summary>
			public class Types
			{

			}
		}

		#endregion ApiWrapper Class

	}
}
