using System.Collections.Generic;
using UnityEngine;
using Unity.MLAgents;
using Unity.MLAgents.Actuators;
using Unity.MLAgents.Sensors;

/// <summary>
/// One player's board and ML-Agents agent. Rows are child objects of boardNode named by row index
/// from 0 at the bottom, and tiles are children of a row named by column, so Find by name serves as
/// the occupancy grid.
/// </summary>
public class Stage : Agent
{
    #region Parmeters

    [Header("Source")]
    public GameObject tilePrefab;

    public Transform backgroundNode;

    public Transform boardNode;

    public Transform tetrominoNode;

    public Transform previewNode;

    [Header("Setting")]
    [Range(4, 40)]
    public int boardWidth = 10;

    [Range(5, 20)]
    public int boardHeight = 20;

    public float fallCycle = 1.0f;

    public float moveAmount = 1.0f;

    public int nowTile = -1;
    [Header("Tile")]
    public int nextTile = -1;
    public int rotation = 0;

    [Header("PlayerSetting")]
    public int playerIdx = 0;
    public bool gameOver = false;

    public float offset_x;
    public float offset_y;

    [Header("Info")]
    public Stage enemy;
    public int isCleared;
    public int distance;
    public int tileHeight;
    public List<List<int>> tileInfo = new List<List<int>>();
    
    public bool added;
    private int halfWidth;
    private int halfHeight;

    public float unActionCnt;
    #endregion

    #region Value

    private float nextFallTime;

    private const int LEFT = 0;
    private const int RIGHT = 1;
    private const int DOWN = 2;
    private const int ROTATE = 3;
    private const int SPACE = 4;

    private float DecisionWaitingTime = 0.1f;
    private float m_currentTime = 0f;
    #endregion

    // 초기화 함수
    public override void Initialize()
    {
        // Each player's board is shifted 14 world units right per playerIdx; every world-to-column
        // conversion subtracts this again.
        distance = playerIdx * 14;
        // Column index = round(worldX + halfWidth) - distance; with width 10 and player 0, world x
        // -5 maps to column 0.
        halfWidth = Mathf.RoundToInt(boardWidth * 0.5f);
        halfHeight = Mathf.RoundToInt(boardHeight * 0.5f);

        nextFallTime = Time.time + fallCycle;
        ResetScene();

        // The callback runs before every Academy step, so decision timing is driven here rather
        // than by a DecisionRequester.
        Academy.Instance.AgentPreStep += WaitTimeInference;

        // All rows share this one list instance, sized for width 10, until CheckBoardColumn
        // replaces each row with its own list.
        List<int> emptyRow = new List<int>() { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        for (int i = 0; i < boardHeight; i++)
        {
            tileInfo.Add(emptyRow);
        }
    }

    public List<int> GetInfo()
    {
        List<int> info = new List<int>();
        
        // 다음 테트로미노
        info.Add(nextTile);

        // 현재 테트로미노
        info.Add(nowTile);
        return info;
    }

    // 행동 실행 함수
    public override void OnActionReceived(ActionBuffers actionBuffers)
    {
        ActionSegment<int> actionSegment = actionBuffers.DiscreteActions;

        int behaviour = actionSegment[0];

        Vector3 moveDir = Vector3.zero;
        bool isRotate = false;

        switch (behaviour)
        {
            case LEFT:
                // 실행 시 바로 왼쪽으로 테트로미노 이동
                moveDir.x = -moveAmount;
                // Left, right and rotate feed the idle-move penalty; down and hard drop do not.
                unActionCnt += 0.1f;
                break;

            case RIGHT:
                // 실행 시 바로 오른쪽으로 테트로미노 이동
                moveDir.x = +moveAmount;
                unActionCnt += 0.1f;
                break;

            case DOWN:
                // 실행 시 바로 아래쪽으로 테트로미노 이동
                moveDir.y = -moveAmount;
                break;

            case ROTATE:
                // 실행 시 테트로미노 회전
                isRotate = true;
                unActionCnt += 0.1f; 
                break;

            case SPACE:
                // 실행 시 바로 테트로미노 바닥으로 이동
                while (MoveTetromino(Vector3.down, false)) ;
                break;
        }

        // DOWN and SPACE aside, unknown action values leave both empty and do nothing.
        if ((moveDir != Vector3.zero) || isRotate)
        {
            MoveTetromino(moveDir, isRotate);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 moveDir = Vector3.zero;
        bool isRotate = false;

        // 1초에 한 칸씩 내려오는 코드
        if (Time.time > nextFallTime)
        {
            // Gravity runs on wall-clock time in Update, separate from agent decisions, so the
            // piece falls even when no action arrives.
            nextFallTime = Time.time + fallCycle;
            moveDir.y = -1;
            isRotate = false;
        }
        
        // 이동 및 회전 명령을 통해 이동 시도
        if ((moveDir != Vector3.zero || isRotate))
        {
            MoveTetromino(moveDir, isRotate);
        }
    }
    /// <summary>
    /// Applies a move and/or a 90-degree counter-clockwise turn, undoing it when any block leaves
    /// the board or overlaps a tile. A blocked straight one-cell fall locks the piece, clears lines
    /// and spawns the next; the return is true only when the move stands.
    /// </summary>
    private bool MoveTetromino(Vector3 moveDir, bool isRotate)
    {
        // 이동 전 테트로미노의 위치와 회전값 저장
        Vector3 oldPosition = tetrominoNode.transform.position;
        Quaternion oldRotation = tetrominoNode.transform.rotation;

        // 매개변수로 들어온 방향으로 이동시킴
        tetrominoNode.transform.position += moveDir;

        // 매개변수로 들어온 isRotate가 True인 경우 반시계 방향으로 90도 회전
        if (isRotate)
        {
            tetrominoNode.transform.rotation *= Quaternion.Euler(0, 0, 90);
            // rotation counts quarter turns mod 4; it is bookkeeping only, the transform carries
            // the real orientation.
            rotation += 1;
            if (rotation >= 4)
            {
                rotation = 0;
            }
        }

        // 테트로미노의 블럭 중 하나라도 보드에 위치하지 못하면 조작 잘못된 것으로 처리하고 원상복귀
        if(!CanMoveTo(tetrominoNode))
        {
            tetrominoNode.transform.position = oldPosition;
            tetrominoNode.transform.rotation = oldRotation;

            // 만약 Down 키가 눌려있는 상태라면 다음으로 이동할 테트로미노를 연산함
            if ((int)moveDir.y == -1 && (int)moveDir.x == 0 && !isRotate)
            {
                AddToBoard(tetrominoNode);
                    
                CheckBoardColumn();

                CreateTetromino();

                // A fresh piece that already overlaps the stack means top-out.
                if (!CanMoveTo(tetrominoNode))
                {
                    gameOver = true;
                    return false;
                }
            }
            // 모두 위치하지 못하면 조작 잘못된 것으로 처리하고 원상복귀
            return false;
        }
        // 모두 위치하면 원하는 대로 이동
        return true;
    }

    #region GenerateScene
    /// <summary>
    /// 테트로미노 블럭들을 보드로 전송해주는 방식
    /// </summary>
    private void AddToBoard(Transform root)
    {
        // Set before the loop so the reward is paid even when placement ends in top-out.
        added = true;
        
        // 부모(테트로미노 오브젝트)가 없을때 까지 자식을 제거합니다.
        
        while (root.childCount > 0)
        {
            // child의 순서값을 이용해 tile를 찾아옴
            Transform node = root.GetChild(0);

            // tile의 위치에 맞게 index를 계산
            int x = Mathf.RoundToInt(node.transform.position.x + halfWidth) - distance;
            // Row index = round(worldY + halfHeight - 1); with height 20, world y 10 is row 19. A
            // block above the top row has no row object and ends the game.
            int y = Mathf.RoundToInt(node.transform.position.y + halfHeight - 1);

            // nullcheck
            if ((boardNode.Find(y.ToString()) != null))
            {
                // 부모를 tile에 연결, 이름 조절
                node.parent = boardNode.Find(y.ToString());
                node.name = x.ToString();
            }
            else
            {
                gameOver = true;
                return;
            }
            
        }
    }

    /// <summary>
    /// Pushes every row from tileHeight down up by cnt and fills the bottom cnt rows with grey
    /// tiles, each row with the same random gap column. Rising to boardHeight or beyond is a
    /// top-out.
    /// </summary>
    public void CreateBlocks(int cnt)
    {
        if (tileHeight + cnt >= boardHeight)
        {
            gameOver = true;
            return;
        }

        // Walks from the top down so a row is emptied only after the row cnt above it has already
        // been vacated.
        for (int row = tileHeight; row >= 0; row--)
        {
            // 옮길 행과 옮길 성분 타일의 기준 노드
            Transform bottom = boardNode.Find(row.ToString());
            Transform targetLine = boardNode.Find((row + cnt).ToString());

            while (bottom.childCount > 0)
            {
                // child의 순서값을 이용해 tile를 찾아옴
                Transform node = bottom.GetChild(0);

                // 부모를 tile에 연결
                if (node != null)
                {
                    node.parent = targetLine;
                    // Reparenting keeps world position, so the tile must also be moved up by cnt
                    // to match its new row.
                    node.transform.position += new Vector3(0, cnt);
                }
            }
            // 혹시 모를 상황을 대비해 빈 transform도 옮겨줍니다.
            bottom.DetachChildren();
        }

        // The stack has risen by cnt, so a second batch before the next lock moves these rows too.
        tileHeight += cnt;

        // 라인별로 타일 생성
        int idx = Random.Range(0, boardWidth);
        for (int i = 0; i < cnt; i++)
        {
            Transform line = boardNode.Find(i.ToString());

            for (int x = -halfWidth; x < halfWidth; x++)
            {
                // 빈칸 하나
                if (x + halfWidth == idx)
                    continue;

                // 새 타일 생성
                // 회색빛 타일 생성
                GameObject newTile = Instantiate(tilePrefab);
                newTile.name = (x + halfWidth).ToString();

                newTile.transform.parent = line;
                newTile.transform.localPosition = new Vector3(x + distance, 0, 0);
                Tile _tile = newTile.GetComponent<Tile>();
                _tile.color = new Color32(70, 70, 70, 255);
                _tile.sortingOrder = 1;

            }
        }
        // A zero move checks the current piece against the raised stack; an overlap there has no
        // lock rule and is simply undone.
        MoveTetromino(Vector3.zero, false);
    }

    private void CheckBoardColumn()
    {
        // 한 줄이 다 완성됐을 때에 대한 처리
        // boardNode는 child로 각 행을 갖음
        foreach (Transform line in boardNode)
        {
            // A row holding boardWidth tiles is full and is emptied; isCleared keeps counting
            // until EnvController consumes it.
            if (line.childCount == boardWidth)
            {
                // 자식 객체 블럭 제거
                foreach (Transform tile in line)
                {
                    Destroy(tile.gameObject);
                }

                // Destroy is deferred to the end of the frame, so the children are detached now to
                // make childCount zero for the drop pass below.
                line.DetachChildren();

                // 1줄이 완성돼서 점수 1 상승
                isCleared += 1;
            }
        }

        // 한 줄이 사라졌을 때 위의 줄들을 아래로 내리는 처리
        if (isCleared > 0)
        {
            // DOWNWARD 방식
            // 줄이 사라지면 아래 줄부터 차례대로 비어 있는 줄 수만큼 내려줍니다.
            for (int h = 1; h < boardNode.childCount; h++)
            {
                // Rows are visited bottom-up and each drops by the number of empty rows beneath
                // it, so rows already lowered are settled before the ones above.
                Transform bottom = boardNode.Find(h.ToString());
                // 타일이 있는 라인일 때만
                if (bottom.childCount != 0)
                {
                    // 옮길 Line 갯수
                    int cnt = 0;
                    // 아랫줄 전체 검사해서 비어 있으면 cnt 1 증가
                    for (int k = h - 1; k >= 0; k--)
                    {
                        if (boardNode.Find(k.ToString()).childCount == 0)
                            cnt++;
                    }

                    if (cnt > 0)
                    {
                        // 옮길 타일의 기준 노드
                        Transform targetLine = boardNode.Find((h - cnt).ToString());
                        while (bottom.childCount > 0)
                        {
                            // child의 순서값을 이용해 tile를 찾아옴
                            Transform node = bottom.GetChild(0);

                            // 부모를 tile에 연결
                            node.parent = targetLine;
                            // Same world offset as the reparenting, this time downward.
                            node.transform.position += new Vector3(0, -cnt);
                        }

                        bottom.DetachChildren();
                    }
                }
            }
        }

        // tileHeight is worked out afresh each time, so it falls again after a clear.
        tileHeight = 0;
        foreach (Transform line in boardNode)
        {
            if (line.childCount != 0)
            {
                int y = int.Parse(line.gameObject.name);
                if (tileHeight < y)
                {
                    tileHeight = y;
                }
            }

            // Occupancy for the row: 1 where a tile is named by that column, 0 elsewhere; one entry
            // per column.
            List<int> occupancy = new List<int>(new int[boardWidth]);

            foreach (Transform tile in line)
            {
                occupancy[int.Parse(tile.gameObject.name)] = 1;
            }
            tileInfo[int.Parse(line.gameObject.name)] = occupancy;
        }
    }

    /// <summary>
    /// 보드판 밖으로 나가는 지 체크
    /// </summary>
    private bool CanMoveTo(Transform root)
    {
        // Blocks above the top row find no row object and pass, so a piece may overhang the top;
        // only sides, floor and tiles block it.
        for (int i = 0; i < root.childCount; i++)
        {
            // child의 순서값을 이용해 tile를 찾아옴
            Transform node = root.GetChild(i);

            // tile의 위치에 맞게 index를 계산
            int x = Mathf.RoundToInt(node.transform.position.x + halfWidth) - distance;
            int y = Mathf.RoundToInt(node.transform.position.y + halfHeight - 1);

            // 좌우 체크
            if (x < 0 || x > boardWidth - 1)
            {
                return false;
            }

            // 바닥 체크 하단으로 벗어나면 벽을 생성(배치 실패)
            if (y < 0)
            {
                return false;
            }

            Transform line = boardNode.Find(y.ToString());
            if (line != null)
            {
                // 위치에 벽이 있으면 안 됨.
                if (line.Find(x.ToString()) != null)
                {
                    return false;
                }
            }
        }

        // 모두 위치할 수 있으면 True를 반환함.
        return true;
    }
    #endregion

    #region Generate
    /// <summary>
    /// 블록 하나 생성하는 함수
    /// </summary>
    private Tile CreateTile(Transform parent, Vector2 position, Color color, int order = 1)
    {
        GameObject newTile = Instantiate(tilePrefab);
        if (parent != null)
        {
            newTile.transform.parent = parent;
        }
        newTile.transform.localPosition = position;
        Tile _tile = newTile.GetComponent<Tile>();
        _tile.color = color;
        _tile.sortingOrder = order;
        return _tile;
    }


    /// <summary>
    /// 게임판의 배경 생성
    /// </summary>
    private void CreateBackground()
    {
        // 게임판 배경 생성
        Color backgroundColor = Color.gray;

        backgroundColor.a = 0.5f;
        for (int x = -halfWidth; x < halfWidth; x++)
        {
            for (int y = halfHeight; y > -halfHeight; y--)
            {
                // Alpha 0.5 for the playfield and order 0 keep the grid behind the placed tiles,
                // which use order 1.
                CreateTile(backgroundNode, new Vector2(x + distance, y), backgroundColor, 0);
            }
        }

        backgroundColor.a = 1f;
        // 게임판 경계선 생성
        for (int y = halfHeight; y > -halfHeight; y--)
        {
            // Opaque walls one column outside each edge, with the floor row below at y =
            // -halfHeight.
            CreateTile(backgroundNode, new Vector2(-halfWidth - 1 + distance, y), backgroundColor, 0);
            CreateTile(backgroundNode, new Vector2(halfWidth + distance, y), backgroundColor, 0);
        }

        // 맨 아래 경계선
        for (int x = -halfWidth - 1; x <= halfWidth; x++)
        {
            CreateTile(backgroundNode, new Vector2(x + distance, -halfHeight), backgroundColor, 0);
        }
    }
    #endregion

    // 초기화 함수
    public void ResetScene()
    {

        // 높이 초기화
        tileHeight = 0;

        // 다음 테트로미노 초기화
        nextTile = -1;
        rotation = 0;

        // 이전에 남은 미리보기 테트로미노 제거
        foreach (Transform tile in previewNode)
        {
            Destroy(tile.gameObject);
        }
        previewNode.DetachChildren();

        // 이전에 남은 테트로미노 제거
        foreach (Transform tile in tetrominoNode)
        {
            Destroy(tile.gameObject);
        }
        tetrominoNode.DetachChildren();

        // 이전에 남은 게임 배경 제거
        foreach (Transform tile in backgroundNode)
        {
            Destroy(tile.gameObject);
        }
        backgroundNode.DetachChildren();

        // 이전에 남은 게임 보드판 제거
        foreach (Transform tile in boardNode)
        {
            Destroy(tile.gameObject);
        }
        // Destroy is deferred, so the old rows are detached now to keep Find from returning them
        // before the new ones built below.
        boardNode.DetachChildren();

        // 배경 배치
        CreateBackground();

        // 보드판 배치
        for (int i = 0; i < boardHeight; i++)
        {
            // Rows are named from the top down, so the row placed at halfHeight - 0 gets the name
            // boardHeight - 1.
            GameObject newLine = new GameObject((boardHeight - i - 1).ToString());
            newLine.transform.position = new Vector3(0, halfHeight - i);
            newLine.transform.parent = boardNode;
        }

        // 테트로미노 생성
        CreateTetromino();
    }
    public override void OnEpisodeBegin()
    {
        ResetScene();
    }

    /// <summary>
    /// Keyboard control: WASD and Space for player 0, arrows and Slash for player 1. With no key
    /// held, action slot 0 is -1, which OnActionReceived ignores.
    /// </summary>
    public override void Heuristic(in ActionBuffers actionOut)
    {
        ActionSegment<int> discreteActionOut = actionOut.DiscreteActions;
        discreteActionOut[0] = -1;

        // 키보드에 따라 행동에 대한 번호를 부여해 리턴합니다.
        switch (playerIdx)
        {
            case 0:
                if (Input.GetKey(KeyCode.A))
                {
                    discreteActionOut[0] = LEFT;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    discreteActionOut[0] = RIGHT;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    discreteActionOut[0] = DOWN;
                }
                else if (Input.GetKey(KeyCode.W))
                {
                    discreteActionOut[0] = ROTATE;
                }
                else if (Input.GetKey(KeyCode.Space))
                {
                    discreteActionOut[0] = SPACE;
                }
                break;
            case 1:
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    discreteActionOut[0] = LEFT;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    discreteActionOut[0] = RIGHT;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    discreteActionOut[0] = DOWN;
                }
                else if (Input.GetKey(KeyCode.UpArrow))
                {
                    discreteActionOut[0] = ROTATE;
                }
                else if (Input.GetKey(KeyCode.Slash))
                {
                    discreteActionOut[0] = SPACE;
                }
                break;
        }
    }

    /// <summary>
    /// 의사결정 주기 DecisionWaitingTime 마다 Decision Request 하도록 강제
    /// </summary>
    public void WaitTimeInference(int academyStepCount)
    {
        // While a trainer is connected, a decision is requested every Academy step; otherwise only
        // once per DecisionWaitingTime of accumulated fixed time.
        if (Academy.Instance.IsCommunicatorOn)
        {
            RequestDecision();
        }
        else
        {
            if (m_currentTime >= DecisionWaitingTime)
            {
                m_currentTime = 0f;
                RequestDecision();
            }
            else
            {
                // Adds the fixed timestep rather than real time, so the pace follows Academy
                // steps.
                m_currentTime += Time.fixedDeltaTime;
            }
        }
    }

    #region PreviewAndTetromino

    /// <summary>
    /// Preview라는 다음 테트로미노를 보여주는 UI에 대한 처리입니다.
    /// </summary>
    private void CreatePreview()
    {
        foreach (Transform tile in previewNode)
        {
            Destroy(tile.gameObject);
        }
        previewNode.DetachChildren();

        // 다음 테트로미노 랜덤 생성
        nowTile = Random.Range(0, 7);


        // 임시 색상 변수
        Color32 color = Color.white;

        // 미리보기는 보드 아래쪽에 배치
        previewNode.position = new Vector2(distance, halfHeight - 23);

        switch (nowTile)
        {
            // <(하늘색) I-BLOCK>
            // □□□□
            case 0:
                color = new Color32(115, 251, 253, 255);
                CreateTile(previewNode, new Vector2(-2, 0), color);
                CreateTile(previewNode, new Vector2(-1, 0), color);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                break;

            // <(파란색) J-BLOCK>
            // □
            // □□□
            case 1:
                color = new Color32(0, 33, 245, 255);
                CreateTile(previewNode, new Vector2(-1, 0), color);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                CreateTile(previewNode, new Vector2(-1, 1), color);
                break;

            // <(주황색) L-BLOCK>
            //    □
            // □□□
            case 2:
                color = new Color32(243, 168, 59, 255);
                CreateTile(previewNode, new Vector2(-1, 0), color);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                CreateTile(previewNode, new Vector2(1, 1), color);
                break;

            // <(노란색) O-BLOCK>
            // □□
            // □□
            case 3:
                color = new Color32(255, 253, 84, 255);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                CreateTile(previewNode, new Vector2(0, 1), color);
                CreateTile(previewNode, new Vector2(1, 1), color);
                break;

            // <(초록색) S-BLOCK>
            //   □□
            // □□
            case 4:
                color = new Color32(117, 250, 76, 255);
                CreateTile(previewNode, new Vector2(-1, -1), color);
                CreateTile(previewNode, new Vector2(0, -1), color);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                break;

            // <(보라,자주) T-BLOCK>
            //   □
            // □□□
            case 5:
                color = new Color32(155, 47, 246, 255);
                CreateTile(previewNode, new Vector2(-1, 0), color);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                CreateTile(previewNode, new Vector2(0, 1), color);
                break;

            // <(빨간색) Z-BLOCK>
            // □□
            //   □□
            case 6:
                color = new Color32(235, 51, 35, 255);
                CreateTile(previewNode, new Vector2(-1, 1), color);
                CreateTile(previewNode, new Vector2(0, 1), color);
                CreateTile(previewNode, new Vector2(0, 0), color);
                CreateTile(previewNode, new Vector2(1, 0), color);
                break;
        }
    }

    /// <summary>
    /// 게임에서 플레이해야 하는 테트로미노를 배치하는 함수
    /// </summary>
    private void CreateTetromino()
    {
        // nowTile is -1 only if no preview has yet been drawn; otherwise the previewed piece
        // becomes the active one.
        if (nowTile == -1)
        {
            // 다음 테트로미노를 랜덤하게 선택
            nextTile = Random.Range(0, 7);
        }
        else
        {
            nextTile = nowTile;
        }

        // 임시 색상 변수
        Color32 color = Color.white;
        // Orientation is reset before positioning so block offsets below line up unrotated.
        tetrominoNode.rotation = Quaternion.identity;
        // 테트로미노를 배치해주는 기준 Node(블럭들을 부모로 가지고 있음) 가 회전되기 전에 테트로미노 기준 노드 위치를 설정합니다. 
        tetrominoNode.position = new Vector2(offset_x + distance, halfHeight + offset_y);

        switch (nextTile)
        {
            // <(하늘색) I-BLOCK>
            // □□□□
            case 0:
                color = new Color32(115, 251, 253, 255);
                CreateTile(tetrominoNode, new Vector2(-2, 0), color);
                CreateTile(tetrominoNode, new Vector2(-1, 0), color);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                break;

            // <(파란색) J-BLOCK>
            // □
            // □□□
            case 1:
                color = new Color32(0, 33, 245, 255);
                CreateTile(tetrominoNode, new Vector2(-1, 0), color);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                CreateTile(tetrominoNode, new Vector2(-1, 1), color);
                break;

            // <(주황색) L-BLOCK>
            //    □
            // □□□
            case 2:
                color = new Color32(243, 168, 59, 255);
                CreateTile(tetrominoNode, new Vector2(-1, 0), color);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 1), color);
                break;

            // <(노란색) O-BLOCK>
            // □□
            // □□
            case 3:
                color = new Color32(255, 253, 84, 255);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                CreateTile(tetrominoNode, new Vector2(0, 1), color);
                CreateTile(tetrominoNode, new Vector2(1, 1), color);
                break;

            // <(초록색) S-BLOCK>
            //   □□
            // □□
            case 4:
                color = new Color32(117, 250, 76, 255);
                CreateTile(tetrominoNode, new Vector2(-1, -1), color);
                CreateTile(tetrominoNode, new Vector2(0, -1), color);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                break;

            // <(보라,자주) T-BLOCK>
            //   □
            // □□□
            case 5:
                color = new Color32(155, 47, 246, 255);
                CreateTile(tetrominoNode, new Vector2(-1, 0), color);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                CreateTile(tetrominoNode, new Vector2(0, 1), color);
                break;

            // <(빨간색) Z-BLOCK>
            // □□
            //   □□
            case 6:
                color = new Color32(235, 51, 35, 255);
                CreateTile(tetrominoNode, new Vector2(-1, 1), color);
                CreateTile(tetrominoNode, new Vector2(0, 1), color);
                CreateTile(tetrominoNode, new Vector2(0, 0), color);
                CreateTile(tetrominoNode, new Vector2(1, 0), color);
                break;
        }

        // 다음 Preview Tetromino 생성
        CreatePreview();
    }
    #endregion
}
