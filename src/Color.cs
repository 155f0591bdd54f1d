using System;

namespace uEye
{
	/// <summary>
	/// This class offers the properties for the color featureset of the uEye camera.
	/// These features are:
	/// <li><b>Color Correction</b> </li>
	/// <li><b>Color Temperature</b> </li>
	/// </summary>
	public class Color : IBaseSubCamera
	{

		private ColorConverter m_Converter;
		private ColorTemperature m_Temperature;
		private ColorCorrection m_Correction;
		private ColorDepth m_Depth;

		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="camParent">
		/// The settings are applied for this camera object.
		/// </param>
		public Color(Camera camParent) : base(camParent)
		{
			// All four color sub-features share one parent camera and so the same handle. They are
			// created in the same order in both constructors.
			m_Temperature = new ColorTemperature(camParent);
			m_Correction = new ColorCorrection(camParent);
			m_Depth = new ColorDepth(camParent);
			m_Converter = new ColorConverter(camParent);
		}
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal Color() : base()
		{
			// Built without a camera for XML deserialization. The sub-objects are filled in
			// afterwards.
			m_Temperature = new ColorTemperature();
			m_Correction = new ColorCorrection();
			m_Depth = new ColorDepth();
			m_Converter = new ColorConverter();
		}
		/// <summary>
		/// Select or query the properties of the
		/// color converter mode.
		/// </summary>
		public ColorConverter Converter
		{
			get { return m_Converter; }
			set { m_Converter = value; }
		}
		/// <summary>
		/// Select or query the properties of the
		/// color temperature function.
		/// </summary>
		public ColorTemperature Temperature
		{
			get { return m_Temperature; }
			set { m_Temperature = value; }
		}

		/// <summary>
		/// Select or query the properties of the
		/// color correction function.
		/// </summary>
		public ColorCorrection Correction
		{
		  get { return m_Correction; }
		  set { m_Correction = value; }
		}

      /// <summary>
      /// Select the color depth function and retrieves the supported color depth
      /// <para>This feature is only supported by certain camera models.</para>
      /// </summary>
      public ColorDepth Depth
      {
         get { return m_Depth; }
         set { m_Depth = value; }
      }
   }
}
