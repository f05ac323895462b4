/*
 * Builds an expression tree from an ExpressionScanner's tokens by recursive descent.
 * ParseExpression reads the first token and calls ParseSimpleExpression, which joins terms with
 * '+', '-' and 'v'; ParseTerm joins factors with '*', '/' and '^', so those bind tighter;
 * ParseFactor reads a placeholder, a literal or a parenthesized simple expression. Each method
 * expects scanner.Current on its first token and returns with Current on the first token it did
 * not consume. Operators on one level associate to the left, and malformed input throws
 * ArgumentException.
 */
using System;
using System.Linq;

namespace Norlebex.Core.Presentation.ValueConverters.ExpressionConverter
{
    public class ExpressionParser
    {
        // Parse a simple expression
        public Expression ParseExpression(ExpressionScanner scanner)
        {
            // Get the initial token
            scanner.NextToken();

            // Parse the expression
            return ParseSimpleExpression(scanner);
        }

        /// <summary>
        /// An optional leading sign or '!' applies to the first term only, and a term already
        /// includes '*', '/' and '^': '-2*3' reads as -(2*3) and '![0]^[1]' as !([0]^[1]), but
        /// '![0]v[1]' reads as (![0])v[1].
        /// </summary>
        public Expression ParseSimpleExpression(ExpressionScanner scanner)
        {
            // Check for a leading + or -
            UnaryOperandExpression unaryOperandExpression = null;
            if (scanner.Current.Type == TokenType.AddSub)
            {
                // A leading '-' becomes a negation node; a leading '+' is skipped without creating
                // any node.
                if (((OperandToken)scanner.Current).OperandType == OperandType.Sub)
                {
                    // Save the unary operand
                    unaryOperandExpression = new UnaryOperandExpression(scanner.Current as OperandToken);
                }

                // Skip the optional sign
                scanner.NextToken();
            }
            else if (scanner.Current.Type == TokenType.LogicalNot)
            {
                // '!' is accepted only here, at the start of a simple expression or right after
                // '(', never directly after an operator, where it throws.
                unaryOperandExpression = new UnaryOperandExpression(scanner.Current as OperandToken);
                scanner.NextToken();
            }

            // Parse an expression
            OperandExpression operandExpression = null;
            Expression expression = null;
            // Each pass reads an optional operator and then one term, folding the term into the
            // tree built so far.
            do
            {
                if (scanner.Current.Type == TokenType.AddSub || scanner.Current.Type == TokenType.LogicalOr)
                {
                    // Parse the operand
                    operandExpression = new OperandExpression(scanner.Current as OperandToken);
                    // The tree built so far becomes the left child, giving left association:
                    // '8-4-2' is (8-4)-2 = 2.
                    operandExpression.LeftExpression = expression;
                    scanner.NextToken();
                }

                // Only these tokens can start a term; a second operator, a stray ')' or '!' here
                // throws ArgumentException.
                if (scanner.Current.Type == TokenType.Placeholder || scanner.Current.Type == TokenType.IntLiteral || scanner.Current.Type == TokenType.DoubleLiteral || scanner.Current.Type == TokenType.OpenParenthesis)
                {
                    // Parse a term
                    expression = ParseTerm(scanner);

                    // The pending sign or '!' wraps only this first term and is then cleared, so
                    // later terms stay unwrapped.
                    if (unaryOperandExpression != null)
                    {
                        unaryOperandExpression.Expression = expression;
                        expression = unaryOperandExpression;
                        unaryOperandExpression = null;
                    }

                    // Null on the first pass; on every later pass the loop condition guaranteed an
                    // operator, so this is the node just created.
                    if (operandExpression != null)
                    {
                        operandExpression.RightExpression = expression;
                        expression = operandExpression;
                    }
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            while (scanner.Current.Type == TokenType.AddSub || scanner.Current.Type == TokenType.LogicalOr);

            // Current is now the token after the last term, such as the ')' that ParseFactor
            // checks; at end of input Current still holds the last real token.
            return expression;
        }

        // Parse a term consisting of one or more factors separated by '*' and '/'
        private Expression ParseTerm(ExpressionScanner scanner)
        {
            // Same fold as ParseSimpleExpression one level down: '*', '/' and '^' join factors
            // left to right, so '8/4/2' is (8/4)/2 = 1.
            OperandExpression operandExpression = null;
            Expression expression = null;
            do
            {
                if (scanner.Current.Type == TokenType.MulDiv || scanner.Current.Type == TokenType.LogicalAnd)
                {
                    // Save the operand token
                    operandExpression = new OperandExpression(scanner.Current as OperandToken);
                    operandExpression.LeftExpression = expression;
                    scanner.NextToken();
                }

                // Parse a factor
                expression = ParseFactor(scanner);

                if (operandExpression != null)
                {
                    operandExpression.RightExpression = expression;
                    expression = operandExpression;
                }
            }
            while (scanner.Current.Type == TokenType.MulDiv || scanner.Current.Type == TokenType.LogicalAnd);

            return expression;
        }

        // Parse a factor that is either a parenthesized expression or a number
        private Expression ParseFactor(ExpressionScanner scanner)
        {
            // Check for a parenthesized expression
            if (scanner.Current.Type == TokenType.OpenParenthesis)
            {
                // Skip the parenthesis
                scanner.NextToken();

                // Parse the nested expression
                Expression expression = ParseSimpleExpression(scanner);

                // Check for a close parenthesis
                if (scanner.Current.Type == TokenType.CloseParenthesis)
                {
                    // Skip the parenthesis
                    scanner.NextToken();

                    // Return the parenthesized expression
                    return expression;
                }

                // There is no close parenthesis
                throw new ArgumentException();
            }

            if (scanner.Current.Type == TokenType.Placeholder)
            {
                // The '[n]' index becomes a Placeholder node that reads values[n] when the tree is
                // evaluated.
                var placeholder = new Placeholder(((PlaceholderToken) scanner.Current).Index);

                // Skip the placeholder
                scanner.NextToken();

                return placeholder;
            }

            if (scanner.Current.Type == TokenType.IntLiteral)
            {
                var intLiteral = new IntLiteral(((IntLiteralToken)scanner.Current).Value);


                // Skip the literal
                scanner.NextToken();

                return intLiteral;
            }

            if (scanner.Current.Type == TokenType.DoubleLiteral)
            {
                var doubleLiteral = new DoubleLiteral(((DoubleLiteralToken)scanner.Current).Value);

                // Skip the literal
                scanner.NextToken();

                return doubleLiteral;
            }

            // Syntax error
            throw new ArgumentException();
        }
    }
}
