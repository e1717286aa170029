/*
 * A new instance reports Success as true until a caller sets it to false.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class UseHttpResponseMessage
    {
        public bool Success { get; set; }

        public UseHttpResponseMessage()
        {
            Success = true;
        }
    }
}
