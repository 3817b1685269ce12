namespace Android_AYP2
{
    //one card of a deck's list, as the reset builds it: Card(i, 7, 0)
    public class Card
    {
        public int intCardNumber; //its place in the deck
        public int intValue; //starting value 7
        public int intHits; //times guessed right

        public Card(int cardNumber, int value, int hits)
        {
            intCardNumber = cardNumber;
            intValue = value;
            intHits = hits;
        }
    }
}
