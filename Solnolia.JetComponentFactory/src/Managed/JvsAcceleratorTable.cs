/*
 * Turns a native Win32 accelerator table handle into a lookup from Windows Forms key combinations
 * to command IDs, and offers static tests for common key combinations. LoadAcceleratorsW copies
 * the table with user32's CopyAcceleratorTableW. It decodes each 6-byte entry into a Keys value
 * with Shift, Control and Alt modifiers, and records the handle it came from. GetCommandId,
 * TryGetCommandId and ContainsCommand read only the dictionary, so they answer from the last
 * successful load. AcceleratorsLoaded compares against the recorded handle, which lets a caller
 * skip reloading the same table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JetComponentFactory.Managed
{
    public class JvsAcceleratorTable : IDisposable
    {

        #region Constructors

        public unsafe JvsAcceleratorTable()
        {
            _hAccel = null;
            _accelerators = new Dictionary<Keys, ushort>();
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Handle of the table the dictionary was last built from. Null means nothing is loaded,
        /// and Dispose resets it to null.
        /// </summary>
        private unsafe HACCEL__* _hAccel;

        /// <summary>
        /// Maps a modifier-plus-key combination to its command ID. The first entry for a
        /// combination wins.
        /// </summary>
        private Dictionary<Keys, ushort> _accelerators;

        #endregion Fields

        #region Methods

        /// <summary>
        /// With a null destination, the function returns the number of entries in the table. With a
        /// buffer, it copies up to cAccelEntries entries and returns how many it copied.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern unsafe int CopyAcceleratorTableW(HACCEL__* hAccelSrc, tagACCEL* lpAccelDst, int cAccelEntries);

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Dispose_(true);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops the stored handle. The dictionary is kept, so lookups still answer while
        /// AcceleratorsLoaded reports false.
        /// </summary>
        private unsafe void Dispose_(bool disposing)
        {
            _hAccel = null;
        }

        /// <summary>
        /// Returns -1 when the combination has no command. Command IDs are 16-bit unsigned, so -1
        /// can never be a real ID.
        /// </summary>
        public int GetCommandId(Keys key)
        {
            ushort commandId;
            if (_accelerators.TryGetValue(key, out commandId))
            {
                return commandId;
            }

            return -1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool TryGetCommandId(Keys key, out ushort commandId)
        {
            return _accelerators.TryGetValue(key, out commandId);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool ContainsCommand(Keys key)
        {
            return _accelerators.ContainsKey(key);
        }

        /// <summary>
        /// Writes the entry count, then each key combination indented, to the trace listeners.
        /// Command IDs are not written.
        /// </summary>
        public void TraceAccelerators()
        {
            Trace.WriteLine("");
            Trace.WriteLine("Acceleratorlist (Items: " + _accelerators.Count + ")");

            Trace.Indent();
            foreach (var key in _accelerators.Keys)
            {
                Trace.WriteLine(key);
            }

            Trace.Unindent();
            Trace.WriteLine("");
        }

        /// <summary>
        /// With a null handle, this asks whether any table is loaded; with a handle, it asks
        /// whether that exact table is the one loaded.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AcceleratorsLoaded(HACCEL__* hAccel)
        {
            bool ok;
            if (hAccel == null)
            {
                ok = _hAccel != null;
            }
            else
            {
                ok = _hAccel == hAccel;
            }

            return ok;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AcceleratorsLoaded()
        {
            return _hAccel != null;
        }

        /// <summary>
        /// A null handle fails at once, and the same handle as last time returns true without
        /// copying. An empty table is accepted: its handle is stored and the dictionary is
        /// emptied.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadAcceleratorsW(HACCEL__* hAccel)
        {
            Keys key;
            int i;

            if (hAccel == null)
            {
                return false;
            }

            if (AcceleratorsLoaded(hAccel))
            {
                return true;
            }

            var numEntries = CopyAcceleratorTableW(hAccel, null, 0);
            if (numEntries < 1)
            {
                _accelerators.Clear();
                _hAccel = hAccel;
                return true;
            }

            tagACCEL* lpAccel;

            int num;
            // Each entry is 6 bytes: a flag byte, a padding byte, then the 16-bit key at offset 2
            // and the 16-bit command at offset 4. So 10 entries need 60 bytes. Counts above the
            // bound give a size of -1 instead of a product.
            if ((uint)numEntries <= 0x2AAAAAAA)
            {
                num = numEntries * 6;
            }
            else
            {
                num = -1;
            }

            lpAccel = (tagACCEL*)Marshal.AllocCoTaskMem(num).ToPointer();

            // If fewer entries are copied than were counted, the buffer is freed and the earlier
            // dictionary and handle stay as they were.
            if (CopyAcceleratorTableW(hAccel, lpAccel, numEntries) != numEntries)
            {
                Marshal.FreeCoTaskMem((IntPtr)lpAccel);
                return false;
            }

            // Cleared only after a successful copy, so a failed copy never leaves a half-built
            // table.
            _accelerators.Clear();

            key = Keys.None;
            for (i = 0; i < numEntries; i++)
            {
                key = Keys.None;

                // Bits 0x04, 0x08 and 0x10 of the flag byte become Shift, Control and Alt. For
                // example, flags 0x0C with key 0x43 give Keys.Shift | Keys.Control | Keys.C.
                if ((*((byte*)lpAccel + (i * 6)) & 0x04) == 0x04)
                {
                    key |= Keys.Shift;
                }

                if ((*((byte*)lpAccel + (i * 6)) & 0x08) == 0x08)
                {
                    key |= Keys.Control;
                }

                if ((*((byte*)lpAccel + (i * 6)) & 0x10) == 0x10)
                {
                    key |= Keys.Alt;
                }

                key |= (Keys)(*(ushort*)((byte*)lpAccel + (i * 6) + 2));

                // A combination that is already present keeps its first command; the later one is
                // only traced.
                if (_accelerators.ContainsKey(key))
                {
                    Trace.WriteLine("Accelerator: " + key.ToString() + " defined twice for Command: " + _accelerators[key] + " and " + *(ushort*)((byte*)lpAccel + (i * 6) + 4));
                    continue;
                }

                _accelerators.Add(key, *(ushort*)((byte*)lpAccel + (i * 6) + 4));
            }

            Marshal.FreeCoTaskMem((IntPtr)lpAccel);

            // A handle is recorded only when at least one entry was decoded.
            if (_accelerators.Count > 0)
            {
                _hAccel = hAccel;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches exactly, so Ctrl+X, Ctrl+C and Ctrl+V count, while Ctrl+Shift+C does not.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCutCopyPasteCommand(Keys key)
        {
            switch (key)
            {
                case Keys.X | Keys.Control:
                case Keys.C | Keys.Control:
                case Keys.V | Keys.Control:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True for Alt held alone, or for plain F10 with no modifiers; F10 with any modifier fails
        /// the equality test.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsMenuCommand(Keys key)
        {
            return IsOnlyAltPressed(key) || key == Keys.F10;
        }

        /// <summary>
        /// Accepts the Alt modifier flag, a Menu virtual key on its own, or a Menu key combined
        /// with the Alt flag as Windows Forms reports it in key data. Any other key pressed with
        /// Alt fails.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsOnlyAltPressed(Keys key)
        {
            switch (key)
            {
                case Keys.Alt:
                case Keys.Menu:
                case Keys.LMenu:
                case Keys.RMenu:
                case Keys.Menu | Keys.Alt:
                case Keys.LMenu | Keys.Alt:
                case Keys.RMenu | Keys.Alt:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern as the Alt test, applied to Shift: the modifier flag, a Shift virtual key,
        /// or both together.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsOnlyShiftPressed(Keys key)
        {
            switch (key)
            {
                case Keys.Shift:
                case Keys.ShiftKey:
                case Keys.LShiftKey:
                case Keys.RShiftKey:
                case Keys.ShiftKey | Keys.Shift:
                case Keys.LShiftKey | Keys.Shift:
                case Keys.RShiftKey | Keys.Shift:
                    return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsOnlyControlPressed(Keys key)
        {
            switch (key)
            {
                case Keys.Control:
                case Keys.ControlKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                case Keys.ControlKey | Keys.Control:
                case Keys.LControlKey | Keys.Control:
                case Keys.RControlKey | Keys.Control:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True when the key data holds a single modifier and no other key, as each of the three
        /// tests defines it. Alt and Shift held together match none of them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool OnlyModifierPressed(Keys key)
        {
            return IsOnlyAltPressed(key) || IsOnlyShiftPressed(key) || IsOnlyControlPressed(key);
        }

        #endregion Methods

    }
}
