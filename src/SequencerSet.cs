namespace uEye
{
    using System;
    using uEye.Defines;

    /// <summary>
    /// The SequencerSet supplies wrapper for uEye Set related API functions of uEye API.
    /// Please refer documentation of uEye API for more information.
    /// If not explicitly stated, the return value is the status code of the uEye API function.
    /// </summary>
    public class SequencerSet : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SequencerSet" /> class.
        /// </summary>
        /// <param name="camParent">The camera parent.</param>
        public SequencerSet(Camera camParent) : base(camParent)
        {
        }

        internal SequencerSet() : base()
        {
        }

        /// <summary>
        /// Stores the currently selected sequencer set in the connected camera.
        /// </summary>
        public unsafe uEye.Defines.Status SaveSelected()
        {
            // Saving takes no parameter.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_SAVE;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, null, 0);
        }

        /// <summary>
        /// Sets the sequencer set that will be executed as the first set. 
        /// </summary>
        /// <param name="Id">Number of the first executed set.</param>
        public unsafe uEye.Defines.Status SetStart(int Id)
        {
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(Id);
            // Id is a by-value parameter on the stack, so it can be passed by address without
            // fixed.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_START_SET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &Id, SizeOfParam);
        }

        /// <summary>
        /// Gets the sequencer set that will be executed as first set.
        /// </summary>
        /// <param name="Id">Number of first executed set.</param>
        public unsafe uEye.Defines.Status GetStart(out int Id)
        {
            int nId = 0;
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nId);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_START_GET;
            uEye.Defines.Status nRet = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nId, SizeOfParam);
            Id = nId;
            return nRet;
        }

        /// <summary>
        /// Sets the sequencer set to work in.
        /// </summary>
        /// <param name="selectedSet">Id of sequencer set to select.</param>
        public unsafe uEye.Defines.Status SetSelected(int selectedSet)
        {
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(selectedSet);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_SELECT_SET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &selectedSet, SizeOfParam);
        }

        /// <summary>
        /// Gets the currently selected set.
        /// </summary>
        /// <param name="selectedSet">Id of currently selected set.</param>
        public unsafe uEye.Defines.Status GetSelected(out int selectedSet)
        {
            int nSelected = 0;
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nSelected);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_SELECT_GET;
            uEye.Defines.Status nRet = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nSelected, SizeOfParam);
            selectedSet = nSelected;
            return nRet;
        }

        /// <summary>
        /// Stores sequencer set paths. Last set has to link to first set.
        /// </summary>
        /// <param name="pathIndex">Index of the path. Needs to be unique for each path.</param>
        /// <param name="path">A sequencer set path, linking 2 sets. </param>
        public unsafe uEye.Defines.Status SetPath(uint pathIndex, Types.SequencerPath path)
        {
            // The struct is passed by address and must match the native IS_SEQUENCER_PATH layout.
            uEye.Interface.Sequencer.Types.IS_SEQUENCER_PATH sequencerPath;
            sequencerPath.u32NextIndex = path.NextSet;
            sequencerPath.u32PathIndex = pathIndex;
            sequencerPath.u32TriggerActivation = (uint)path.TriggerActivation;
            sequencerPath.u32TriggerSource = (uint)path.TriggerSource;

            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sequencerPath);
            // pathIndex identifies the path within the selected set.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_PATH_SET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &sequencerPath, SizeOfParam);
        }

        /// <summary>
        /// Returns all paths that are linked to the current set.
        /// </summary>
        public uEye.Defines.Status GetPaths(out System.Collections.Generic.List<Types.SequencerPath> paths)
        {
            paths = new System.Collections.Generic.List<Types.SequencerPath>();
            Status ret = Status.Success;
            bool success = false;
            uint i = 0;
            // Indices are probed from 0 upward until the first failure, so a gap in the indices
            // ends the list early.
            while (ret == Status.Success)
            {
                Types.SequencerPath tempSequencerSetPath;
                ret = GetPath(i, out tempSequencerSetPath);
                if (ret == Status.Success)
                {
                    paths.Add(tempSequencerSetPath);
                    success = true;
                }
                i++;
            }
            // Running out of paths normally ends in a failure, so any path found means Success. An
            // empty list returns the driver's failure.
            if (success) return Status.Success;
            return ret;
        }

        /// <summary>
        /// Gets the selected set number, next set number and image number to switch.
        /// </summary>
        /// <param name="pathIndex">Index of the path for which information should be retrieved.</param>
        /// <param name="path">The path.</param>
        public unsafe Status GetPath(uint pathIndex, out Types.SequencerPath path)
        {
            uEye.Interface.Sequencer.Types.IS_SEQUENCER_PATH sequencerPath = new uEye.Interface.Sequencer.Types.IS_SEQUENCER_PATH();
            // The index is written into the struct before the call because the driver reads it as
            // input.
            sequencerPath.u32PathIndex = pathIndex;
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sequencerPath);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_PATH_GET;
            Status ret = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &sequencerPath, SizeOfParam);
            if (ret == Status.Success)
            {
                path = new Types.SequencerPath(sequencerPath.u32NextIndex, (SequencerTriggerSource)sequencerPath.u32TriggerSource, (SequencerTriggerActivation)sequencerPath.u32TriggerActivation);
                return ret;
            }
            // On failure the caller gets a default path, not null.
            path = new Types.SequencerPath();
            return ret;
        }

        /// <summary>
        /// Returns maximum number of sequencer sets.
        /// </summary>
        /// <param name="max">Maximum count of sequencer sets.</param>
        public unsafe Status GetMaximumNumberOfSets(out uint max)
        {
            uint nMax = 0;
            // A fixed 4 bytes, the size of a uint.
            uint SizeOfParam = 4;
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SET_MAX_COUNT_GET;
            Status nRet = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nMax, SizeOfParam);
            max = nMax;
            return nRet;
        }

        /// <summary>
        /// Returns maximum number of sequencer paths.
        /// </summary>
        /// <param name="max">Maximum number of sequencer paths.</param>
        public unsafe Status GetMaximumNumberOfPaths(out uint max)
        {
            uint nMax = 0;
            uint SizeOfParam = 4;
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_PATH_MAX_COUNT_GET;
            Status nRet = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nMax, SizeOfParam);
            max = nMax;
            return nRet;
        }
    }
}
