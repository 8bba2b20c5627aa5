/*
 * Choice item for a response team, identified by id and team name.
 */
using System;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class ResponseTeamChoiceViewModel : ChoiceBaseViewModel, IEquatable<ResponseTeamChoiceViewModel>
    {
        private readonly string text;

        public ResponseTeamChoiceViewModel(int id, string teamName)
        {
            text = teamName;
            Id = id;
        }
        public override string Text => text;
        public int Id { get; set; }

        /// <summary>
        /// The typed comparison uses Id only. Teams with the same id but different names are equal
        /// here.
        /// </summary>
        public bool Equals(ResponseTeamChoiceViewModel other)
        {
            if (other is null)
                return false;
            return Id == other.Id;
        }
        /// <summary>
        /// The object overload also requires the same text, unlike the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            var r = obj as ResponseTeamChoiceViewModel;
            return r is object && Id == r.Id && Text == r.Text;
        }
        public override int GetHashCode()
        {
            // The anonymous type combines the hashes of both Id and Text, matching the object
            // Equals.
            return new { id = Id, text = Text }.GetHashCode();
        }
    }
}
