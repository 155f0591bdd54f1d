/*
 * Each method picks one member of Defines.LutPreset and passes it to the parent camera's
 * Lut.SetPreset, and returns that call's status unchanged. SetPreset first asks the native layer
 * to fill a configuration structure for the preset ID. Only if that succeeds does it write the
 * same structure back as the user LUT. No state is kept here; m_CamParent.Lut carries out the
 * work.
 */
namespace uEye
{
    public class LutPreset : IBaseSubCamera
    {

        public LutPreset(Camera camParent) : base(camParent) { }
        internal LutPreset() { }

        /// <summary>
        /// The result is the status of the preset fetch if that fails, and otherwise the status of
        /// applying it as the user LUT.
        /// </summary>
        public Defines.Status Identity() {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Identity);
        }
        public Defines.Status Negativ()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Negative);
        }
        public Defines.Status Glow1()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Glow1);
        }
        public Defines.Status Glow2()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Glow2);
        }
        public Defines.Status Astro1()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Astro1);
        }
        public Defines.Status Rainbow1()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Rainbow1);
        }
        public Defines.Status Map1()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Map1);
        }
        public Defines.Status Hot()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Hot);
        }
        public Defines.Status Sepic()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.Sepic);
        }
        public Defines.Status OnlyRed()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.OnlyRed);
        }
        public Defines.Status OnlyGreen()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.OnlyGreen);
        }
        public Defines.Status OnlyBlue()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.OnlyBlue);
        }
        /// <summary>
        /// The DigitalGain presets take the same fetch-then-apply path as the color presets; only
        /// the preset ID differs.
        /// </summary>
        public Defines.Status DigitalGain2x()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.DigitalGain2x);
        }
        public Defines.Status DigitalGain4x()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.DigitalGain4x);
        }
        public Defines.Status DigitalGain8x()
        {
            return m_CamParent.Lut.SetPreset(Defines.LutPreset.DigitalGain8x);
        }
        
    }
}
