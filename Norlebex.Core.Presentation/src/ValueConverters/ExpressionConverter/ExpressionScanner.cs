/*
 * Splits an expression string into tokens one at a time on demand. NextToken moves past the
 * previous token, recognizes one token at the next character and stores it as Current, which the
 * parser reads repeatedly before asking for the next. Parentheses, '+', '-', '*', '/', '!', '^'
 * and 'v' are single characters, '[n]' is a placeholder, and a digit run with one optional '.' is
 * a number. Any other character, a space included, throws ArgumentException, so callers remove
 * spaces first.
 */
using System;
using System.Globalization;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class ExpressionScanner
    {
        // Expression to scan
        private readonly string _expression;

        // Index of current character
        private int _index = -1;

        // Current token
        private Token _currentToken;

        public ExpressionScanner(string expression)
        {
            _expression = expression;
        }

        /// <summary>
        /// _index rests on the last character of the previous token, so the pre-increment lands on
        /// the first character of the next one. At end of input null is returned and Current keeps
        /// the previous token.
        /// </summary>
        public Token NextToken()
        {
            // Advance to the next character
            if (++_index >= _expression.Length)
            {
                return null;
            }

            if (CurrentChar == '(')
            {
                _currentToken = new ParenthesisToken(ParenthesisType.Open);
            }
            else if (CurrentChar == ')')
            {
                _currentToken = new ParenthesisToken(ParenthesisType.Close);
            }
            else if (CurrentChar == '+')
            {
                _currentToken = new OperandToken(OperandType.Add);
            }
            else if (CurrentChar == '-')
            {
                _currentToken = new OperandToken(OperandType.Sub);
            }
            else if (CurrentChar == '*')
            {
                _currentToken = new OperandToken(OperandType.Mul);
            }
            else if (CurrentChar == '/')
            {
                _currentToken = new OperandToken(OperandType.Div);
            }
            else if (CurrentChar == '[')
            {
                // Reads up to ']'; an unclosed bracket throws.
                var startIndex = ++_index;
                // CurrentChar yields '\0' past the end, so the loop reaches the length check
                // instead of indexing out of range; '[3' throws here.
                while (CurrentChar != ']')
                {
                    if (_index >= _expression.Length)
                    {
                        throw new ArgumentException();
                    }
                    _index++;
                }
                // The text between the brackets is parsed; '[]' or a number outside 0 to 65535
                // fails in UInt16.Parse. _index is left on ']' so the next call starts after it.
                var index = UInt16.Parse(_expression.Substring(startIndex, _index - startIndex), CultureInfo.InvariantCulture);
                _currentToken = new PlaceholderToken(index);
            }
            else if (Char.IsDigit(CurrentChar))
            {
                // Start of integer
                var startIndex = _index;

                var isDoubleLiteral = false;
                // Example '1.5v': _index moves to '.', which marks a double and is skipped, then
                // to '5', then to 'v', which ends the loop and gives '1.5'. A second '.' ends the
                // number and then fails as an unknown character.
                do
                {
                    _index++;
                    if (!isDoubleLiteral && CurrentChar == '.')
                    {
                        isDoubleLiteral = true;
                        _index++;
                    }
                }
                // Keep going while the next character is a digit
                while (Char.IsDigit(CurrentChar));

                if (isDoubleLiteral)
                {
                    // This is a double literal
                    var value = Double.Parse(_expression.Substring(startIndex, _index - startIndex), CultureInfo.InvariantCulture);
                    _currentToken = new DoubleLiteralToken(value);
                }
                else
                {
                    // This is an integer literal
                    var value = Int32.Parse(_expression.Substring(startIndex, _index - startIndex), CultureInfo.InvariantCulture);
                    // Int32.Parse throws OverflowException for a digit run beyond the Int32 range.
                    _currentToken = new IntLiteralToken(value);
                }

                // Back up to the last digit of the number
                _index--;
            }
            else if (CurrentChar == '!')
            {
                _currentToken = new OperandToken(OperandType.LogicalNot);
            }
            else if (CurrentChar == '^')
            {
                // '^' stands for logical and in this grammar, not exclusive or.
                _currentToken = new OperandToken(OperandType.LogicalAnd);
            }
            else if (CurrentChar == 'v')
            {
                // Only lowercase 'v' is the or operator.
                _currentToken = new OperandToken(OperandType.LogicalOr);
            }
            else
            {
                throw new ArgumentException();
            }

            return Current;
        }

        // Current character
        private char CurrentChar
        {
            get
            {
                // Reading past the end returns '\0', which is no token character and no digit, so
                // number and bracket scanning stop there.
                if (_index >= _expression.Length)
                {
                    return '\0';
                }
                return _expression[_index];
            }
        }

        /// <summary>
        /// Null until the first NextToken call; reading it never advances the scanner.
        /// </summary>
        public Token Current
        {
            get { return _currentToken; }
        }
    }
}
