/*
 * Carries the text entered in a prompt dialog and whether OK was chosen.
 */
namespace Dranono.Mobile.Services.Common.Models
{
    public class MessageDialogPromptResult
    {
        public string Value { get; set; }
        public bool okChosen { get; set; }
    }
}
