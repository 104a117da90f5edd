/*
 * Wraps a CanTag for display and editing: Index, Id, Mask and Value read and write the wrapped tag
 * directly, while Description is copied once into a separate field. Four commands put a text form
 * of a tag field onto the clipboard.
 */
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.MVVM;
using Peldevio.Localization.Properties;
using Peldevio.UI.Converters;

namespace AdmConfigurator.ViewModels.Sensors.CanBus
{
    internal class CantTagViewModel : ViewModelBase
    {
        private string _description;
        private ICommand _copyTagIdCommand;
        private ICommand _copyTagMaskCommand;
        private ICommand _copyTagValueCommand;
        private ICommand _copyTagDescriptionCommand;

        public uint Index
        {
            get { return TagValue.Index; }
            set
            {
                if (value == TagValue.Index)
                    return;
                TagValue.Index = value;
                RaisePropertyChanged("Index");
            }
        }

        public uint Id
        {
            get { return TagValue.Id; }
            set
            {
                if (value == TagValue.Id)
                    return;
                TagValue.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public uint Mask
        {
            get { return TagValue.Mask; }
            set
            {
                if (value == TagValue.Mask)
                    return;
                TagValue.Mask = value;
                RaisePropertyChanged("Mask");
            }
        }

        public ulong Value
        {
            get { return TagValue.Value; }
            set
            {
                if (value == TagValue.Value)
                    return;
                TagValue.Value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Kept apart from TagValue.Description; setting it does not update the wrapped tag.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (value == _description)
                    return;
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Edits through the properties above change this object itself; only the constructors set
        /// the reference.
        /// </summary>
        public CanTag TagValue { get; private set; }

        public ICommand CopyTagIdCommand
        {
            get
            {
                return _copyTagIdCommand ??
                       (_copyTagIdCommand = new RelayCommand(o => CopyTagId()));
            }
        }

        public ICommand CopyTagMaskCommand
        {
            get
            {
                return _copyTagMaskCommand ??
                       (_copyTagMaskCommand = new RelayCommand(o => CopyTagMask()));
            }
        }

        public ICommand CopyTagValueCommand
        {
            get
            {
                return _copyTagValueCommand ??
                       (_copyTagValueCommand = new RelayCommand(o => CopyTagValue()));
            }
        }

        public ICommand CopyTagDescriptionCommand
        {
            get
            {
                return _copyTagDescriptionCommand ??
                       (_copyTagDescriptionCommand = new RelayCommand(o => CopyTagDescription()));
            }
        }

        /// <summary>
        /// Starts from a new CanTag with Description left null, so CopyTagDescription does nothing
        /// until a description is set.
        /// </summary>
        public CantTagViewModel()
        {
            TagValue = new CanTag();
        }

        /// <summary>
        /// canTag must not be null, since its Description is read here; the tag is kept by
        /// reference, so edits here show in the caller's object.
        /// </summary>
        public CantTagViewModel(CanTag canTag)
        {
            TagValue = canTag;
            Description = TagValue.Description;
        }

        private void CopyTagId()
        {
            // Copies Id as eight uppercase hex digits with zero padding: an Id of 0x1F copies
            // "0000001F".
            Clipboard.SetText(string.Format("{0:X8}", Id));
        }

        private void CopyTagMask()
        {
            Clipboard.SetText(StringFormatHelper.ToInverseBinaryString(Mask, 8));
        }

        private void CopyTagValue()
        {
            // Uppercase hex with no padding, unlike the id: a Value of 255 copies "FF", and 0
            // copies "0".
            Clipboard.SetText(string.Format("{0:X}", Value));
        }

        private void CopyTagDescription()
        {
            // An empty or whitespace description leaves the clipboard unchanged rather than
            // clearing it.
            if (!string.IsNullOrWhiteSpace(Description))
                Clipboard.SetText(Description);
        }
    }
}
