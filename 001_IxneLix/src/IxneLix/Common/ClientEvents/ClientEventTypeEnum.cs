/*
 * Level end events of the game state machine (40101-40199): GameFailState pushes E_GameFail; the
 * extra-moves offer waits for E_Add_Five_Steps_Popup_Sure with the player's answer (bool).
 */
namespace IxneLix.Common.ClientEvents
{
    public enum ClientEventTypeEnum
    {
        E_GameFail = 40101,
        E_Add_Five_Steps_Popup_Sure = 40102,
    }
}
