/*
 * Edits a new group and saves it through the main model. Init resets the form to a blank enabled
 * group with Id 0. Submit first validates the name and description and stops at the first failure
 * with a message. It then calls SubmitGroup. On success, the message's OK button raises
 * RequestClose with the saved group; on failure, it only hides the message.
 */
using System;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    internal class GroupViewModel : BaseViewModel, IGroupViewModel
    {
        private readonly IMainModel mainModel;

        private Group group;
        public Group Group
        {
            get { return group; }
            set
            {
                group = value;
                OnPropertyChanged("Group");
            }
        }

        public IRelayCommand SubmitGroupCommand { get; set; }

        public GroupViewModel(IMainModel mainModel)
        {
            this.mainModel = mainModel;
        }

        public override void Init()
        {
            // Each Init replaces Group with a fresh object, so edits from an earlier session do
            // not carry over.
            base.Init();

            // Initialize the UI
            Group = new Group { Id = 0, IsEnabled = true, Name = String.Empty, Description = String.Empty };

            // Assign commands
            SubmitGroupCommand = new RelayCommand(SubmitGroup);
        }

        private void SubmitGroup(object obj)
        {
            if (!ValidateInput())
            {
                return;
            }

            // The model's boolean result alone picks the message; success wires OK to Close
            // instead of HideMessage.
            if (mainModel.SubmitGroup(Group))
            {
                ShowMessage("Success.", "Group successfully saved.", "OK", new RelayCommand(Close));
            }
            else
            {
                ShowMessage("Error.", "An error occured while saving Group.", "OK", new RelayCommand(HideMessage));
            }
        }

        /// <summary>
        /// Checks run in order and report only the first failure; a null or empty name fails before
        /// any length is read.
        /// </summary>
        private bool ValidateInput()
        {
            if (string.IsNullOrEmpty(Group.Name))
            {
                ShowMessage("Validation Error.", "Name cannot be empty.", "OK", new RelayCommand(HideMessage));
                return false;
            }
            // The limit is inclusive: a 128-character name passes and a 129-character name fails.
            if (Group.Name.Length > 128)
            {
                ShowMessage("Validation Error.", "Name length must be less than 128 charactors.", "OK", new RelayCommand(HideMessage));
                return false;
            }
            // Init gives Description an empty string, so this check has a length to read on a new
            // group; a 1025-character description fails, and the message shows the length.
            if (Group.Description.Length > 1024)
            {
                ShowMessage("Validation Error.", "Description length must be less than 1024 charactors.\r\n\r\n(Length is " + Group.Description.Length + ")", "OK", new RelayCommand(HideMessage));
                return false;
            }

            return true;
        }

        private void Close(object obj)
        {
            // Passes the submitted Group object itself as Args, so listeners receive the instance
            // that was saved.
            if (RequestClose != null)
                RequestClose.Invoke(this, new RequestCloseEventArguments { Args = Group });
        }

        public event EventHandler<RequestCloseEventArguments> RequestClose;
    }
}
