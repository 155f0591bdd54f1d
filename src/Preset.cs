/*
 * Switches the camera's lookup table to one of twelve built-in presets. Each public method
 * allocates three zero-filled 128-entry double arrays and pins them. It then calls is_SetCameraLUT
 * with a mode that ORs the preset's flag with IS_ENABLE_CAMERA_LUT, and returns the native result
 * as uEye.Defines.Status. The methods differ only in that preset flag. ApiWrapper picks the 64-bit
 * or 32-bit DLL by process bitness for both is_SetCameraLUT and is_GetCameraLUT.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace uEye
{
	/// <summary>
	/// preset LUTs of the camera
	/// </summary>
	public class Preset :
        uEye.IBaseSubCamera
	{
		/// <summary>
		/// Only forwards the parent camera to the base class, which supplies m_CameraHandle for
		/// every call below.
		/// </summary>
		public Preset ( Camera camParent )
            : base( camParent )
		{
		}

        /// <summary>
        /// Parameterless form matching the base class's parameterless constructor.
        /// </summary>
        internal Preset ( )
            : base( )
        {
        }

		/// <summary>
		/// Mode here is 0x0100 | 1 = 0x0101, the identity preset bit plus the enable bit. Every
		/// preset flag lies at 0x0100 or above while the Command values stop at 32, so the OR never
		/// merges two flags into one bit.
		/// </summary>
		public uEye.Defines.Status Identity ( )
		{
			int		s32Ret			= 0;
			// u32Entries sets both the array length and the count passed to the native call, so
			// the two always match; changing one means changing it here only.
			uint	u32Entries		= 128;
			// The three channel arrays are freshly allocated, so every entry is 0.0, and they are
			// passed as-is so each channel pointer refers to a real 128-element buffer.
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				// Nested fixed statements pin each array so the garbage collector cannot move it
				// while the native call holds its pointer; the pointers are valid only inside
				// these blocks.
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_IDENTITY | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,		// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			// The native int is cast directly to Status, so an unnamed code still surfaces as its
			// raw number.
			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same allocation and pinning as Identity, but the mode is 0x0200 | 1 = 0x0201.
		/// </summary>
		public uEye.Defines.Status Negativ ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_NEGATIV | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x0400 | 1 = 0x0401.
		/// </summary>
		public uEye.Defines.Status Glow1 ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_GLOW1 | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x0800 | 1 = 0x0801.
		/// </summary>
		public uEye.Defines.Status Glow2 ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_GLOW2 | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x1000 | 1 = 0x1001.
		/// </summary>
		public uEye.Defines.Status Astro1 ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_ASTRO1 | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x2000 | 1 = 0x2001.
		/// </summary>
		public uEye.Defines.Status Rainbow1 ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_RAINBOW1 | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,		// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x4000 | 1 = 0x4001.
		/// </summary>
		public uEye.Defines.Status Map1 ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_MAP1 | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x8000 | 1 = 0x8001.
		/// </summary>
		public uEye.Defines.Status ColdHot ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_COLD_HOT | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,		// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the preset flag now sits above 16 bits, giving the mode
		/// 0x00010000 | 1 = 0x00010001.
		/// </summary>
		public uEye.Defines.Status Sepic ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_SEPIC | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x00020000 | 1 = 0x00020001.
		/// </summary>
		public uEye.Defines.Status OnlyRed ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_ONLY_RED | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,			// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x00040000 | 1 = 0x00040001.
		/// </summary>
		public uEye.Defines.Status OnlyGreen ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_ONLY_GREEN | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,		// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

		/// <summary>
		/// Same pattern as Identity; the mode is 0x00080000 | 1 = 0x00080001, the highest preset
		/// bit.
		/// </summary>
		public uEye.Defines.Status OnlyBlue ( )
		{
			int		s32Ret			= 0;
			uint	u32Entries		= 128;
			double[] f64Red			= new double [ u32Entries ];
			double[] f64Green		= new double [ u32Entries ];
			double[] f64Blue		= new double [ u32Entries ];

			unsafe
			{
				fixed ( double* pRed = f64Red )
				{
					fixed ( double* pGreen = f64Green )
					{
						fixed ( double* pBlue = f64Blue )
						{
							s32Ret = ApiWrapper.SetCameraLUT (
								m_CameraHandle,		// s32CamHandle
								(uint)ApiWrapper.Preset.IS_CAMERA_LUT_ONLY_BLUE | (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT,		// u32Mode
								u32Entries,			// u32Entries
								pRed,				// f64Red
								pGreen,				// f64Green
								pBlue );			// f64Blue
						}
					}
				}
			}

			return (uEye.Defines.Status)( s32Ret );
		}

        /// <summary>
        /// interop for DLL functions
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// activation or setting of individual color values
            /// </summary>
            #region Command

            public enum Command : int
            {
                /// <summary>
                /// The values are distinct powers of two, so they can be OR-ed with each other and
                /// with the Preset flags in u32Mode. The preset methods above use only
                /// IS_ENABLE_CAMERA_LUT.
                /// </summary>
                IS_ENABLE_CAMERA_LUT    = 1,
                IS_SET_CAMERA_LUT_VALUES = 2,

                IS_ENABLE_RGB_GRAYSCALE = 4,

                IS_GET_CAMERA_LUT_USER = 8,
                IS_GET_CAMERA_LUT_COMPLETE = 16,

                IS_GET_CAMERA_LUT_SUPPORTED_CHANNELS = 32
            }

            #endregion Command

            /// <summary>
            /// Presets for u32Mode in "SetCameraLUT"
            /// </summary>
            #region Preset

            public enum Preset : int
            {
                /// <summary>
                /// Each preset owns a single bit from 0x0100 to 0x00080000, and each preset method
                /// ORs in exactly one of them.
                /// </summary>
                IS_CAMERA_LUT_IDENTITY  = 0x0100,
                IS_CAMERA_LUT_NEGATIV   = 0x0200,
                IS_CAMERA_LUT_GLOW1     = 0x0400,
                IS_CAMERA_LUT_GLOW2     = 0x0800,
                IS_CAMERA_LUT_ASTRO1    = 0x1000,
                IS_CAMERA_LUT_RAINBOW1  = 0x2000,
                IS_CAMERA_LUT_MAP1      = 0x4000,
                IS_CAMERA_LUT_COLD_HOT  = 0x8000,
                IS_CAMERA_LUT_SEPIC     = 0x00010000,
                IS_CAMERA_LUT_ONLY_RED  = 0x00020000,
                IS_CAMERA_LUT_ONLY_GREEN = 0x00040000,
                IS_CAMERA_LUT_ONLY_BLUE = 0x00080000
            }

            #endregion Preset

            /// <summary>
            /// special structs required by unmanaged DLL
            /// </summary>
            #region Types

            public class Types
            {
            }

            #endregion Types

            /// <summary>
            /// interop calls
            /// </summary>
            #region Interop

            [DllImport( "ueye_api_64.dll", EntryPoint = "is_SetCameraLUT" )]
            private static extern unsafe int SetCameraLUT_64 (
                Int32 s32CamHandle,
                uint u32Mode,
                uint u32Entries,
                Double* f64Red,
                Double* f64Green,
                Double* f64Blue );

            /// <summary>
            /// The 32-bit import names Cdecl explicitly; the 64-bit import above relies on the
            /// default, since x64 has one calling convention.
            /// </summary>
            [DllImport( "ueye_api.dll", EntryPoint = "is_SetCameraLUT", CallingConvention = CallingConvention.Cdecl )]
            private static extern unsafe int SetCameraLUT_32 (
                Int32 s32CamHandle,
                uint u32Mode,
                uint u32Entries,
                Double* f64Red,
                Double* f64Green,
                Double* f64Blue );

            /// <summary>
            /// Reading counterpart of is_SetCameraLUT with the same parameter list, including the
            /// three channel pointers.
            /// </summary>
            [DllImport ("ueye_api_64.dll", EntryPoint = "is_GetCameraLUT")]
            private static extern unsafe int GetCameraLUT_64 (
                Int32 s32CamHandle,
                uint u32Mode,
                uint u32Entries,
                Double* f64Red,
                Double* f64Green,
                Double* f64Blue );

            [DllImport ("ueye_api.dll", EntryPoint = "is_GetCameraLUT", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetCameraLUT_32 (
                Int32 s32CamHandle,
                uint u32Mode,
                uint u32Entries,
                Double* f64Red,
                Double* f64Green,
                Double* f64Blue );


            #endregion Interop

            /// <summary>
            /// wrapper calls, just redirect to corresponding interop call
            /// </summary>
            #region Wrapper

            /// <summary>
            /// is_SetCameraLUT
            /// </summary>
            public static unsafe int SetCameraLUT (
                Int32 s32CamHandle,
                uint u32Mode,
                uint u32Entries,
                Double* f64Red,
                Double* f64Green,
                Double* f64Blue )
            {
                // The pointers are passed through untouched, so callers must keep their arrays
                // pinned for the whole call, as the fixed blocks above do.
                int ret = 0;

                // IntPtr.Size is 8 only in a 64-bit process; because DllImport loads on first
                // call, only the DLL for that bitness has to be present.
                if ( IntPtr.Size == 8 )
                {
                    ret = SetCameraLUT_64 (
                        s32CamHandle,
                        u32Mode,
                        u32Entries,
                        f64Red,
                        f64Green,
                        f64Blue );
                }
                else
                {
                    ret = SetCameraLUT_32 (
                        s32CamHandle,
                        u32Mode,
                        u32Entries,
                        f64Red,
                        f64Green,
                        f64Blue );
                }

                return ( ret );
            }

            /// <summary>
            /// is_GetCameraLUT
            /// </summary>
            public static unsafe int GetCameraLUT (
                Int32 s32CamHandle,
                uint u32Mode,
                uint u32Entries,
                Double* f64Red,
                Double* f64Green,
                Double* f64Blue )
            {
                // Same dispatch as SetCameraLUT; the caller supplies buffers of at least
                // u32Entries doubles per channel, pinned for the duration of the call.
                int ret = 0;

                if ( IntPtr.Size == 8 )
                {
                    ret = GetCameraLUT_64 (
                        s32CamHandle,
                        u32Mode,
                        u32Entries,
                        f64Red,
                        f64Green,
                        f64Blue );
                }
                else
                {
                    ret = GetCameraLUT_32 (
                        s32CamHandle,
                        u32Mode,
                        u32Entries,
                        f64Red,
                        f64Green,
                        f64Blue );
                }

                return ( ret );
            }

            #endregion Wrapper
        }
	}
}
