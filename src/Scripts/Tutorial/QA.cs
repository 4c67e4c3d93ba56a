/*
 * Holds the tutorial's quiz questions: each QA carries a question id, English and Turkish text,
 * the correct answer index and the index a hint removes.
 */
using Game.Model.Client;

namespace Scripts.Tutorial
{
	public class QA
	{
		public long QuestionId;
		public L<string> Question;
		public L<string[]> Answers;

		public int CorrectAnswerIdx;
		public int RemoveAnswerIdx;

		public QA(long questionId, int correct, int remove, L<string> question, L<string[]> answers)
		{
			QuestionId = questionId;
			Question = question;
			Answers = answers;
			CorrectAnswerIdx = correct;
			RemoveAnswerIdx = remove;
		}
	}

	public class LS : L<string>
	{
		public LS(string en, string tr) : base(en, tr)
		{
		}
	}

	public class L<T>
	{
		public T En;
		public T Tr;

		public L(T en, T tr)
		{
			En = en;
			Tr = tr;
		}

		/// <summary>
		/// Turkish gets Tr; every other language falls back to En.
		/// </summary>
		public T Get(DisplayLanguage lang)
		{
			switch (lang)
			{
				case DisplayLanguage.Turkish:
					return Tr;
				default:
					return En;
			}
		}
	}
}
